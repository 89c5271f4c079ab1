/*
 * Creates the SocialPlatform in Init and logs in straight away; social stays null until Init runs.
 */
using Common.Managers.SocialPlatforms;

namespace Common.Managers
{
    public class SocialPlatformManager : Manager
    {
        public SocialPlatform social { get; private set; }

        public override void Init()
        {
            social = new SocialPlatform();
            social.Login();
        }
    }
}
