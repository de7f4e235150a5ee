// Stand-ins for plug-ins the game names only in usings: Soomla Profile (Soomla.Profile), an ad SDK
// (API23ADs) and JsonFx (JsonFx.Json, in iOS-only code). No type of theirs is used, so each namespace
// holds only a placeholder, as a namespace needs a type to exist. Written for this project, not the
// plug-ins' code.
namespace Soomla.Profile { internal static class SoomlaProfilePlaceholder { } }
namespace API23ADs { internal static class API23ADsPlaceholder { } }
namespace JsonFx.Json { internal static class JsonFxPlaceholder { } }
