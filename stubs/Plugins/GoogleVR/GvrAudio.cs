// Stand-in for the Google VR SDK's namespace gvr.audio: imported only (App.cs), no member of it is used.
namespace gvr.audio
{
}
