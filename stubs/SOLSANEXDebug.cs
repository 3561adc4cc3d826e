// Stand-in for the SOLSANEXDebug namespace the scripts import; nothing in it is used.
namespace SOLSANEXDebug
{
	internal static class Imported { }
}
