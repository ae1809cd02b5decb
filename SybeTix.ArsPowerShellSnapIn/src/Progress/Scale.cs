/*
 * Two ways of turning a count of processed items into a whole-number percentage.
 */
using System;


namespace SybeTix.ArsPowerShellSnapIn.Progress
{
	internal class LogScale : IProgressScale
	{
		public void Increment()
		{
			++count;
		}


		public int GetPercentComplete()
		{
			// Used when the total is unknown, this approaches 100 without a fixed end. For
			// example, 10000 increments give 100*(1-e^-1), about 63.
			return (int)(FocusFactor * (1 - Math.Exp(-count / ApproximationFactor)));
		}


		private const double FocusFactor = 100;
		private const double ApproximationFactor = 10000;
		private long count;
	}


	internal class LinearScale : IProgressScale
	{
		public LinearScale(long maxCount)
		{
			// Each increment adds 100/maxCount percent; for example, maxCount 200 gives 0.5, so 3
			// increments report 1.
			multiplier = 100.0 / maxCount;
		}


		public void Increment()
		{
			++count;
		}


		public int GetPercentComplete()
		{
			return (int)(multiplier * count);
		}


		private readonly double multiplier;
		private long count;
	}
}
