using RalneVo;
using Xunit;

namespace YoutubeFileUploader.Tests
{
    public class RalneVoTests
    {
        [Fact]
        public void RegistrationKeyIsRefused()
        {
            IKTSTrialWareReq objTrialWareReq = new GALNERELTrialWareReqClass();
            Assert.Equal(string.Empty, objTrialWareReq.get_RegistrationKeyEx("127.0.0.1", "YFU", "Test User"));
        }
    }
}
