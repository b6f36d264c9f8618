/*
 * A plain carrier of an achievement's name, description and image URL, with no logic.
 */
namespace Renvetra.Onyx.Central.Core.Messages.Responses
{
    public class AchievementData
    {
        public string Name { get; set; }
        public string Description { get; set; }
        public string ImageUrl { get; set; }
    }
}
