/*
 * Supplies the current DateTime through an interface, not a direct clock read.
 */
using System;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Parameters
{
    public interface ITimeService
    {
        DateTime GetCurrent();
    }
}
