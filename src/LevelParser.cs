using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using aliEnd_Game;

namespace LevelParser
{
    /// <summary>
    /// One level: its planet (0 to 3), challenge, how many aliens the satellites deliver, the
    /// time limit in seconds and the missiles the player starts with.
    /// </summary>
    public class Level
    {
        [XmlAttribute] public int planet;
        [XmlAttribute] public challengeType challenge;
        [XmlAttribute] public int aliens;
        [XmlAttribute] public int time;
        [XmlAttribute] public int missiles;
    }

    /// <summary>
    /// The level list, read from the XML data file shipped beside the game.
    /// </summary>
    [XmlRoot("Levels")]
    public class cLevelList
    {
        [XmlElement("Level")]
        public List<Level> m_lLevels = new List<Level>();

        public static cLevelList Load(Stream stream)
        {
            return (cLevelList)new XmlSerializer(typeof(cLevelList)).Deserialize(stream);
        }
    }
}
