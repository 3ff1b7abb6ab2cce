// Stand-in for the TalkingData game analytics SDK: each call prints its event on one line.
using System;

public enum AccountType { ANONYMOUS, TYPE1, TYPE2 }

public static class TalkingDataGA
{
    /// <summary>
    /// Nothing is sent anywhere in this stub, while the SDK starts its session here and reports the
    /// game's events to the TalkingData service.
    /// </summary>
    public static void OnStart(string appId, string channelId) { Console.WriteLine("TalkingData OnStart " + appId + " " + channelId); }
    public static void OnEnd() { Console.WriteLine("TalkingData OnEnd"); }
}

public class TDGAAccount
{
    string id;

    public static TDGAAccount SetAccount(string accountId)
    {
        Console.WriteLine("TalkingData SetAccount " + accountId);
        return new TDGAAccount { id = accountId };
    }
    public void SetAccountName(string name) { Console.WriteLine("TalkingData SetAccountName " + id + " " + name); }
    public void SetLevel(int level) { Console.WriteLine("TalkingData SetLevel " + id + " " + level); }
    public void SetAccountType(AccountType type) { Console.WriteLine("TalkingData SetAccountType " + id + " " + type); }
}

public static class TDGAVirtualCurrency
{
    public static void OnChargeRequest(string orderId, string iapId, double currencyAmount, string currencyType, double virtualCurrencyAmount, string paymentType)
    {
        Console.WriteLine("TalkingData OnChargeRequest " + orderId + " " + iapId + " " + currencyAmount + " " + currencyType + " " + virtualCurrencyAmount + " " + paymentType);
    }
    public static void OnChargeSuccess(string orderId) { Console.WriteLine("TalkingData OnChargeSuccess " + orderId); }
    public static void OnReward(double virtualCurrencyAmount, string reason) { Console.WriteLine("TalkingData OnReward " + virtualCurrencyAmount + " " + reason); }
}

public static class TDGAMission
{
    public static void OnBegin(string missionId) { Console.WriteLine("TalkingData Mission OnBegin " + missionId); }
    public static void OnCompleted(string missionId) { Console.WriteLine("TalkingData Mission OnCompleted " + missionId); }
}
