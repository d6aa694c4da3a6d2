/*
 * Builds the test Facebook, mail, SMS and rating modules once at construction, then forwards
 * Initialize and Deinitialize to them in the same fixed order.
 */
using Valtanix.Plugins.Social;

namespace Valtanix.TestModules.Plugins.Social
{
    /// <summary>
    /// The test social plugins, made at construction and started together.
    /// </summary>
    public class SocialPlugins : ISocial
    {
        public SocialPlugins()
        {
            Facebook = new Facebook();
            Mail = new Mail();
            SMS = new SMS();
            Rating = new Rating();
        }

        /// <summary>
        /// ISocial exposes only Facebook; Mail, SMS and Rating are reached only through this
        /// concrete type.
        /// </summary>
        public IFacebook Facebook { get; private set; }
        public IMail Mail { get; private set; }
        public ISMS SMS { get; private set; }
        public IRating Rating { get; private set; }

        public void Initialize()
        {
            Facebook.Initialize();
            Mail.Initialize();
            SMS.Initialize();
            Rating.Initialize();
        }

        public void Deinitialize()
        {
            Facebook.Deinitialize();
            Mail.Deinitialize();
            SMS.Deinitialize();
            Rating.Deinitialize();
        }
    }
}
