/*
 * Groups the serializable test settings of each social plugin. Every section is created where it
 * is declared, so a new config node holds defaults rather than nulls.
 */
using System;

using UnityEngine;

namespace Valtanix.TestModules.Plugins.Social
{
    [Serializable]
    public class SocialConfig
    {
        public FacebookConfig facebook = new FacebookConfig();
        public TwitterConfig twitter = new TwitterConfig();
        public WhatsappConfig whatsapp = new WhatsappConfig();
        public SMSConfig sms = new SMSConfig();
        public MailConfig mail = new MailConfig();
        public RatingConfig rating = new RatingConfig();
    }
}
