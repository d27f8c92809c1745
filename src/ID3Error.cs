/*
 * Holds one error message together with the ID of the frame it concerns, and only code inside the
 * library can create one.
 */
namespace ID3Lib
{
    public class ID3Error
    {
        string _FrameID;
        string _Message;

        internal ID3Error(string Message, string FrameID)
        {
            this.FrameID = FrameID;
            _Message = Message;
        }

        public string FrameID
        {
            get
            {
                return _FrameID;
            }
            private set
            {
                // A null frame ID is stored as an empty string, so FrameID never returns null.
                if (value == null)
                {
                    _FrameID = "";
                    return;
                }
                _FrameID = value;
            }
        }

        public string Message
        {
            get
            {
                return _Message;
            }
        }
    }
}
