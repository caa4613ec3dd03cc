// Stand-in for the player-data service (PlayFab): the client calls that the scripts make, keeping
// the user data in memory for this process. No service is reached.
using System;
using System.Collections.Generic;
using PlayFab.ClientModels;

namespace PlayFab
{
    public static class PlayFabClientAPI
    {
        private static readonly Dictionary<string, UserDataRecord> s_UserData = new Dictionary<string, UserDataRecord>();

        /// <summary>
        /// Unlike the PlayFab client, which sends the request to the service and answers later,
        /// this stub stores the pairs in memory at once and calls resultCallback before returning;
        /// errorCallback is never called.
        /// </summary>
        public static void UpdateUserData(UpdateUserDataRequest request, Action<UpdateUserDataResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null, Dictionary<string, string> extraHeaders = null)
        {
            lock (s_UserData)
                foreach (KeyValuePair<string, string> pair in request.Data)
                    s_UserData[pair.Key] = new UserDataRecord { Value = pair.Value, LastUpdated = DateTime.UtcNow };
            resultCallback?.Invoke(new UpdateUserDataResult());
        }

        public static void GetUserData(GetUserDataRequest request, Action<GetUserDataResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null, Dictionary<string, string> extraHeaders = null)
        {
            Dictionary<string, UserDataRecord> data;
            lock (s_UserData) data = new Dictionary<string, UserDataRecord>(s_UserData);
            resultCallback?.Invoke(new GetUserDataResult { Data = data });
        }
    }

    public class PlayFabError
    {
        public string ErrorMessage;
        public string GenerateErrorReport() { return ErrorMessage; }
    }
}

namespace PlayFab.ClientModels
{
    public class UpdateUserDataRequest
    {
        public Dictionary<string, string> Data;
    }

    public class UpdateUserDataResult
    {
    }

    public class GetUserDataRequest
    {
    }

    public class GetUserDataResult
    {
        public Dictionary<string, UserDataRecord> Data;
    }

    public class UserDataRecord
    {
        public string Value;
        public DateTime LastUpdated;
    }

    public class GetPlayerStatisticsResult
    {
        public List<StatisticValue> Statistics;
    }

    public class StatisticValue
    {
        public string StatisticName;
        public int Value;
    }
}

namespace PlayFab.MultiplayerModels
{
    public class MultiplayerServerSummary
    {
    }
}

namespace PlayFab.GroupsModels
{
    public class EntityKey
    {
    }
}
