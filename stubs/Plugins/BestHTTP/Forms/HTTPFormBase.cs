// Stand-in for BestHTTP's form field collector: keeps the text and binary fields added to a request, in order.
using System.Collections.Generic;

namespace BestHTTP.Forms
{
    public class HTTPFieldData
    {
        public string Name;
        public string Text;
        public byte[] Binary;
    }

    public class HTTPFormBase
    {
        public List<HTTPFieldData> Fields = new List<HTTPFieldData>();

        public bool HasBinary
        {
            get
            {
                foreach (HTTPFieldData data in Fields)
                {
                    if (data.Binary != null)
                    {
                        return true;
                    }
                }
                return false;
            }
        }
    }
}
