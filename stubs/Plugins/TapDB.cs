// Stand-in for the TapDB analytics SDK: not the service. It records what the game tells it and sends nothing.
using System.Collections.Generic;

public enum TGTUserType { TGTTypeAnonymous }
public enum TGTUserSex { TGTSexUnknown }

public static class TapDB {
	public static readonly List<string> calls = new List<string>();

	public static void onStart (string appId, string channel, string version, bool isPush) {
		calls.Add("onStart " + appId + " " + channel);
	}

	public static void setUser (string userId, TGTUserType userType, TGTUserSex userSex, int userAge, string userName) {
		calls.Add("setUser " + userId + " " + userType + " " + userName);
	}
}
