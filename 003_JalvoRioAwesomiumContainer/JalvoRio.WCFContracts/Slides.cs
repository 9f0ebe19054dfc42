using System.Collections.Generic;
using System.Runtime.Serialization;

namespace JalvoRio.WCFContracts
{
    /// <summary>A slide and the polls shown over it.</summary>
    [DataContract]
    public class PESlide
    {
        [DataMember]
        public List<PEPoll> Polls { get; set; }
    }

    /// <summary>A poll page, where it is shown on the slide and its embed id.</summary>
    [DataContract]
    [KnownType(typeof(PEWebsite))]
    public class PEPoll
    {
        [DataMember]
        public string Url { get; set; }

        [DataMember]
        public RECT Bounds { get; set; }

        [DataMember]
        public string EmbedId { get; set; }
    }

    /// <summary>A web site on a slide; Cache says whether it may be loaded ahead.</summary>
    [DataContract]
    public class PEWebsite : PEPoll
    {
        [DataMember]
        public bool Cache { get; set; }
    }

    /// <summary>The session cookie of the add-in's user.</summary>
    [DataContract]
    public class CookieInfo
    {
        [DataMember]
        public string Domain { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string Value { get; set; }

        [DataMember]
        public bool IsPluginLoggedIn { get; set; }
    }
}
