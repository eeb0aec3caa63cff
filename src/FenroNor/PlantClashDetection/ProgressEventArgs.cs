using System;

namespace FenroNor.PlantClashDetection
{
    /// <summary>
    /// Progress of a clash search.
    /// </summary>
    public class ProgressEventArgs : EventArgs
    {
        public ProgressEventArgs(double progress)
        {
            Progress = progress;
        }

        /// <summary>
        /// Progress in percent, from 0 to 100.
        /// </summary>
        public double Progress { get; private set; }
    }
}
