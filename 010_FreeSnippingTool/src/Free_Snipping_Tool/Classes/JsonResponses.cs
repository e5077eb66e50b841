/*
 * Root carries an error string and a success string as plain get-set properties with no checks;
 * JsonResponses declares no members.
 */
namespace Free_Snipping_Tool.Classes
{
    public class JsonResponses
    {
    }

    public class Root
    {
        private string errorValue;
        private string successValue;
        public string error
        {
            get
            {
                return errorValue;
            }
            set
            {
                errorValue = value;
            }
        }

        public string success
        {
            get
            {
                return successValue;
            }
            set
            {
                successValue = value;
            }
        }
    }
}
