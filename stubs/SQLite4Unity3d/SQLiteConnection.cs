// Stand-in for SQLite4Unity3d (the Unity port of sqlite-net): it hands on to the NuGet package
// sqlite-net-pcl. The model attributes and CreateFlags are the package's own types, given to the
// game as global using aliases (see src/Assembly-CSharp.csproj).
namespace SQLite4Unity3d
{
	public class SQLiteConnection : SQLite.SQLiteConnection
	{
		public SQLiteConnection(string databasePath, SQLite.SQLiteOpenFlags openFlags)
			: base(databasePath, openFlags, false)
		{
		}
	}
}
