// Stand-in for the ArabicSupport plug-in (right-to-left text fixing): the game only names its
// namespace (`using ArabicSupport;`) and calls nothing in it, so the namespace is all there is.
namespace ArabicSupport
{
	static class ArabicFixerMarker
	{
	}
}
