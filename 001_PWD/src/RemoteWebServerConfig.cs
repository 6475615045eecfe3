public class RemoteWebServerConfig
    {

        public const string TEST_CLUSTER_DNS = "test-cluster.example:8082";
        string _baseurl = "http://localhost:8082/";
        string _balancerUrl = "http://localhost:8082/";

        public RemoteWebServerConfig()
        {
        }

        public string BaseUrl
        {
            set
            {
                _baseurl = "http://" + value + "/";
            }

            get
            {
                return _baseurl;
            }
        }

        public bool isBaseUrl(string toCmp)
        {
            return _baseurl == "http://" + toCmp + "/";
        }

        public string BalancerUrl
        {
            set
            {
                _balancerUrl = "http://" + value + "/";
            }
        }

        public void ResetBaseUrl()
        {
            _baseurl = _balancerUrl;
        }
    }
