using System.Collections.Generic;

namespace SybeTixServer.Common.Services
{
    /// <summary>
    /// This class is used to determine whether or not a specific action part of a well-known
    /// RFI action (common behavior) is available to a set of users...
    /// </summary>
    public class AvailableAction
    {
        /// <summary>
        /// This is the well-known name of the action...<see cref="SybeTixServer.Common.Services.Configuration.ApprovalButtonActions " />
        /// </summary>
        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }


        /// <summary>
        /// list of participants involved
        /// </summary>
        public IList<string> Participants { get { return _participants; } }


        /// <summary>
        /// Indicates whether or not the action in question is available
        /// </summary>
        public bool IsAvailable
        {
            get { return _isAvailable; } 
            set { _isAvailable= value;}
        }


        /// <summary>
        /// Indicates indicates whether operation is actually avilable to the user that is loged on 
        /// 
        /// This is added to enable some server side logic hadling that can be applied to any 
        /// client (such as abilties to process RFI based approval withou disaply of RFI as a part 
        /// of an operation
        /// </summary>
        public bool IsAvailableToCurrentUser
        {
            get { return _isAvailableToCurrentUser; }
            set { _isAvailableToCurrentUser = value; }
        }



        private string _name;
        /// <summary>
        /// Created once and exposed only through a getter, so callers change the list's contents
        /// but never replace the list itself.
        /// </summary>
        private readonly IList<string> _participants = new List<string>();
        private bool _isAvailable;
        private bool _isAvailableToCurrentUser;

    }

}
