/*
 * Saves and loads the player profile, with name, character id and action timer, by mapping
 * business players to stored records keyed by UserPlayerId. A static cache of stored records is
 * rebuilt by GetAll and extended by Create. Map reuses a cached record for a known id. Each public
 * write converts through Map and then calls the stored record's Create, Save or Remove.
 */
using System.Collections.Generic;
using System.Linq;
using Melsatra.Data;
using ZALNOLOR.Models.DB;

namespace ZALNOLOR.Models{

    public static class UserPlayerDao {

        #region Private Properties
        private static Dictionary<int, UserPlayer> _dbObjectDictionary = new Dictionary<int, UserPlayer>();
        #endregion

        #region Pivate Method
        private static UserPlayer Map(ZALNOLOR.Business.UserPlayer userPlayer){
            // Every mapped field is overwritten, so a record from the cache takes on the business
            // object's values, including a null PlayerName.
            UserPlayer dbUserPlayer = _dbObjectDictionary.ContainsKey(userPlayer.UserPlayerId) ? _dbObjectDictionary[userPlayer.UserPlayerId] : new UserPlayer();
            dbUserPlayer.UserPlayerId = userPlayer.UserPlayerId;
            dbUserPlayer.PlayerName = userPlayer.PlayerName;
			dbUserPlayer.PlayerCharacterId = userPlayer.PlayerCharacterId;
			dbUserPlayer.ActionType = userPlayer.ActionType;
			dbUserPlayer.ActionRemainTime = userPlayer.ActionRemainTime;
            return dbUserPlayer;
        }
        private static ZALNOLOR.Business.UserPlayer Map(UserPlayer userPlayer){
            return new ZALNOLOR.Business.UserPlayer(){
                UserPlayerId = userPlayer.UserPlayerId,
                PlayerName = userPlayer.PlayerName,
				PlayerCharacterId = userPlayer.PlayerCharacterId,
				ActionType = userPlayer.ActionType,
				ActionRemainTime = userPlayer.ActionRemainTime
            };
        }
        #endregion

        #region Public Methods
        public static IEnumerable<ZALNOLOR.Business.UserPlayer> GetAll(){
            var dbUserPlayerList = IDataAccessObjectExtensionMethods.Connection.Table<UserPlayer>().ToList();
            _dbObjectDictionary = dbUserPlayerList.ToDictionary(x => x.UserPlayerId);
            // ToDictionary throws if two rows share a UserPlayerId, which stops the load before
            // any business object is built.
            return dbUserPlayerList.Select(Map);
        }

        public static void Create(this ZALNOLOR.Business.UserPlayer userPlayer){
            var dbUserPlayer = Map(userPlayer);
            dbUserPlayer.Create();
            _dbObjectDictionary.Add(dbUserPlayer.UserPlayerId, dbUserPlayer);
            // The id is copied back only after caching, so a failing Create or Add leaves the
            // business object's id unchanged.
            userPlayer.UserPlayerId = dbUserPlayer.UserPlayerId;
        }

        public static void Save(this ZALNOLOR.Business.UserPlayer userPlayer){
            Map(userPlayer).Save();
        }

        public static void Remove(this ZALNOLOR.Business.UserPlayer userPlayer){
            Map(userPlayer).Remove();
        }
        #endregion
    }
}
