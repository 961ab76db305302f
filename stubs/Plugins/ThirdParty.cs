// Stands in for two third-party libraries the game imports without using anything of them:
// MiniJSON (a JSON script) and Photon Chat (ExitGames.Client.Photon.Chat). One small type each, so the using directives resolve.
namespace MiniJSON
{
	internal static class Json { }
}

namespace ExitGames.Client.Photon.Chat
{
	internal static class ChatClient { }
}
