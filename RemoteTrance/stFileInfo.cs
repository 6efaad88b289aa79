// PLACEHOLDER (to be written for real by its issue)
namespace RemoteTrance
{
    public struct stFileInfo { public string sFileName, sDate; public stFileInfo(string f, string d){sFileName=f;sDate=d;} }
}
