/*
 * Declares a progress counter advanced by Increment and read back as an integer percentage.
 */
using System;

namespace SybeTix.ArsPowerShellSnapIn.Progress
{
    interface IProgressScale
    {
        void Increment();

        int GetPercentComplete();
    }
}
