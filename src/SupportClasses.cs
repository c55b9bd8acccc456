namespace SyreNor
{
    public class AttachmentList
    {
        #region Properties

        string _fileName;
        public string fileName
        {
            get
            {
                return _fileName;
            }
            set
            {
                _fileName = value;
            }
        }


        string _filepath;

        public string filepath
        {
            get { return _filepath; }
            set { _filepath = value; }
        }

        #endregion

        #region Constructor

        public AttachmentList()
        {
        }

        #endregion
    }
}
