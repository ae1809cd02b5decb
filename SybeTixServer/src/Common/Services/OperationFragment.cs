/*
 * Pairs a category and a type string with an optional embedded request, and converts the pair to
 * and from its XML object. ToXmlObject writes the request only when one is set. Clone copies both
 * strings and passes the request through its own Clone.
 */
using System;
using SybeTixServer.Requests;

namespace SybeTixServer.Common.Services {
    public class OperationFragment {
        private Request _requestFragment;
        private String _category;
        private String _type;

        public String Category {
            get { return _category; }
            set { _category = value; }
        }

        public String Type {
            get { return _type; }
            set { _type = value; }
        }

        public Request RequestFragment {
            get { return _requestFragment; }
            set { _requestFragment = value; }
        }

        public XmlObjects.XmlOperationFragment ToXmlObject() {
            XmlObjects.XmlOperationFragment result = new XmlObjects.XmlOperationFragment();
            result.Category = _category;
            result.Type = _type;
            if (RequestFragment != null)
                result.RequestFragment = RequestFragment.ToXmlObject();
            return result;
        }

        /// <summary>
        /// Category and type are copied as they are. The embedded request is rebuilt by
        /// Request.FromXmlObject from the fragment's XML form.
        /// </summary>
        public static OperationFragment FromXmlObject(XmlObjects.XmlOperationFragment xmlOpFragment) {
            OperationFragment result = new OperationFragment();
            result.Category = xmlOpFragment.Category;
            result.Type = xmlOpFragment.Type;
            result.RequestFragment = Request.FromXmlObject(xmlOpFragment.RequestFragment);
            return result;
        }

        public OperationFragment Clone() {
            OperationFragment result = new OperationFragment();
            // A null request stays null in the copy instead of causing a call on null.
            result._requestFragment = _requestFragment != null ? _requestFragment.Clone() : null;
            result._category = _category;
            result._type = _type;
            return result;
        }
    }
}
