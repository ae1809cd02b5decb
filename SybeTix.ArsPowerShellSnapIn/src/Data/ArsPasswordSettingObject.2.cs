/*
 * Presents a password settings object with read-only policy values taken from a PSO class view
 * that the constructor creates from the object cache. AppliesTo is returned as an array, durations
 * as nullable TimeSpan values passed through unchanged, and counts and flags as plain values.
 */
using System;
using System.Linq;

using SybeTix.ArsPowerShellSnapIn.BusinessLogic; 
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Services; 
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Directory.Classes; 

namespace SybeTix.ArsPowerShellSnapIn.Data 
{ 
    public class ArsPasswordSettingObject : ArsDirectoryObject
    { 
        private readonly IPsoClass _pso; 

        public ArsPasswordSettingObject(IObjectCache objectCache, IObjectCache domainCache, IClassFactory classFactory, IOutputObjectBuilder objectBuilder) 
            : base(objectCache, domainCache, classFactory, objectBuilder) 
        { 
            // Built from the objectCache argument once the base constructor has finished.
            _pso = classFactory.GetPso(objectCache); 
        } 

        protected IPsoClass Pso { get { return _pso; } } 

        public string[] AppliesTo 
        { 
            get{ return Pso.AppliesTo.ToArray(); } 
        } 

        public TimeSpan? LockoutDuration 
        { 
            get { return Pso.LockoutDuration; } 
        } 

        public int LockoutThreshold 
        { 
            // Reads the view's LockoutTreshold member; the public name differs from the view's.
            get { return Pso.LockoutTreshold; } 
        } 

        public TimeSpan? MaximumPasswordAge 
        { 
            get { return Pso.MaximumPasswordAge; } 
        } 

        public TimeSpan? MinimumPasswordAge 
        { 
            get { return Pso.MinimumPasswordAge; } 
        } 

        public int MinimumPasswordLength 
        { 
            get { return Pso.MinimumPasswordLength; } 
        } 

        public bool PasswordComplexityEnabled 
        { 
            get { return Pso.PasswordComplexityEnabled; } 
        } 

        public int PasswordHistoryLength 
        { 
            get { return Pso.PasswordHistoryLength; } 
        } 

        public int Precedence 
        { 
            get { return Pso.Precedence; } 
        } 

        public TimeSpan? ResetLockoutCounterAfter 
        { 
            // ResetLockoutCounterAfter is the view's LockoutObservationWindow under another name.
            get { return Pso.LockoutObservationWindow; } 
        } 

        public bool ReversibleEncryptionEnabled 
        { 
            // Reads ReversibleEncriptionEnabled from the view, exposed here as
            // ReversibleEncryptionEnabled.
            get { return Pso.ReversibleEncriptionEnabled; } 
        } 
    } 
} 
