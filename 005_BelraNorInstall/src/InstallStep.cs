/*
 * Base for installer steps. Each step has a description and a RunStep function that takes the
 * shared parameters and returns a string, and it reports progress as a description plus a percent
 * through an event.
 */
using System;

namespace BelraNor.Install
{
    /// <summary>
    /// A step in an install (or other) process which has a human-readable description, a way to run it, and the ability to report progress.
    /// </summary>
    abstract class InstallStep
    {
        public abstract string Description { get; } //e.g. "Setting up Something."    
        public virtual Func<InstallStepParameters, String> RunStep { get; set; }

        public delegate void ProgressChangedHandler(string description, int percent);
        public event ProgressChangedHandler ProgressChanged;
        protected virtual void RaiseProgressChanged(string description, int percent)
        {
            ProgressChanged(description, percent);
        }
    }
}
