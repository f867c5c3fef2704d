/*
 * Maps user_tutorial rows: tutorial name, required tutorial name, action type and recorded flag.
 */
using Melsatra.Data;
using SQLite4Unity3d;

namespace ZALNOLOR.Models.DB
{
    [TableAttribute("user_tutorial")]
    public class UserTutorial : IDataAccessObject
    {
        [ColumnAttribute("user_tutorial_id"), AutoIncrementAttribute, PrimaryKeyAttribute]
        public int UserTutorialId { get; set; }
        [ColumnAttribute("tutorial_name")]
        public string TutorialName { get; set; }
        /// <summary>
        /// Refers to another tutorial by its name string, not by id. Nothing here checks that the
        /// named tutorial exists.
        /// </summary>
        [ColumnAttribute("require_tutorial_name")]
        public string RequireTutorialName { get; set; }
        [ColumnAttribute("action_type")]
        public string ActionType { get; set; }
        [ColumnAttribute("recorded")]
        public bool Recorded { get; set; }
    }
}
