/*
 * Maps tutorial progress rows between Business and DB models, caching DB objects in a static
 * dictionary keyed by TutorialName rather than UserTutorialId. GetAll rebuilds the cache, Create
 * adds the new row and copies its id back, and Remove deletes the row and its entry.
 */
namespace ZALNOLOR.Models {
	using Melsatra.Data;
	using System.Collections.Generic;
	using System.Linq;

	public static class UserTutorialDao
	{
		private static Dictionary<string, DB.UserTutorial> _dbObjectDictionary = new Dictionary<string, DB.UserTutorial> ();

		static DB.UserTutorial Map(Business.UserTutorial userTutorial)
		{
			// Looks up by the name now on the caller's object, so a new or renamed tutorial misses
			// and gets a fresh, uncached object; a null name throws ArgumentNullException.
			var dbObject = _dbObjectDictionary.ContainsKey (userTutorial.TutorialName) ? _dbObjectDictionary [userTutorial.TutorialName] : new DB.UserTutorial ();

			dbObject.UserTutorialId = userTutorial.UserTutorialId;
			dbObject.TutorialName = userTutorial.TutorialName;
			dbObject.RequireTutorialName = userTutorial.RequireTutorialName;
			dbObject.ActionType = userTutorial.ActionType;
			dbObject.Recorded= userTutorial.Recorded;

			return dbObject;
		}

		static Business.UserTutorial Map(DB.UserTutorial userTutorial)
		{
			return new Business.UserTutorial
			{
				UserTutorialId = userTutorial.UserTutorialId,
				TutorialName = userTutorial.TutorialName,
				RequireTutorialName = userTutorial.RequireTutorialName,
				ActionType = userTutorial.ActionType,
				Recorded = userTutorial.Recorded
			};
		}

		public static IEnumerable<Business.UserTutorial> GetAll()
		{
			var items = IDataAccessObjectExtensionMethods.Connection.Table<DB.UserTutorial>().ToList();
			// Throws if two rows share a TutorialName or a name is null.
			_dbObjectDictionary = items.ToDictionary( x => x.TutorialName );
			return items.Select (Map);
		}

		public static void Create(this Business.UserTutorial userTutorial)
		{
			var tutorial = Map(userTutorial);
			tutorial.Create ();
			// Add throws ArgumentException if a tutorial with this name is already cached.
			_dbObjectDictionary.Add (tutorial.TutorialName, tutorial);
			userTutorial.UserTutorialId = tutorial.UserTutorialId;
		}

		public static void Save(this Business.UserTutorial userTutorial)
		{
			Map(userTutorial).Save ();
		}

		public static void Remove(this Business.UserTutorial userTutorial)
		{
			Map(userTutorial).Remove ();
			_dbObjectDictionary.Remove (userTutorial.TutorialName);
		}
	}

}
