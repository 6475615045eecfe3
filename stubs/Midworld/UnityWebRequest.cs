// Stands in for Midworld's web request: the url, the body to post and the headers to send.
using System.Collections;

namespace Midworld
{
    public class UnityWebRequest
    {
        public UnityWebRequest(string url)
        {
            this.url = url;
            headers = new Hashtable();
        }

        public string url { get; private set; }

        public byte[] body { get; set; }

        public int length { get; set; }

        public Hashtable headers { get; private set; }
    }
}
