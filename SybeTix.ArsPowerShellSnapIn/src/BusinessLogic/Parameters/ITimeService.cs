/*
 * Supplies the current time through GetCurrent.
 */
using System;
namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Parameters
{
    public interface ITimeService
    {
        DateTime GetCurrent();
    }
}
