/*
 * Four fixed Guid values, held as public static fields, that serve as identifiers for cleanup
 * tasks.
 */
using System;

namespace SybeTixServer.Workflow
{
	public static class CleanupTaskID
	{
		public static Guid Default = new Guid("02DD3A73-287A-45ee-8CC3-A4970A86B8DE");
		public static Guid Deprovision = new Guid("1C20CF86-6149-4bca-AE53-E7D897E9C4EA");
		public static Guid UndoDeprovision = new Guid("43DC9115-FE34-4aa6-B6B7-9974B017D4AD");
		public static Guid AttestationReview = new Guid("2A2A29CD-D567-4332-800E-CFF4E6F94888");
	}
}
