// Stand-in for the LINE platform SDK: the member-data callback interfaces that HSPUnityPluginController's reply handlers call.
using System.Collections.Generic;

public class HSPMemberDataStorage
{
    public interface HSPLoadMemberDataCB { void OnMemberDataLoad(Dictionary<string, string> data, HSPResult result); }
    public interface HSPSaveMemberDataCB { void OnMemberDataSave(HSPResult result); }
    public interface HSPRemoveMemberDataCB { void OnMemberDataRemove(HSPResult result); }
}
