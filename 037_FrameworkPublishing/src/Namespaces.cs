// Namespaces that this part's files name in a using line and from which they use nothing.
namespace Framework.Publishing.Descriptors.Test { }
namespace Framework.Publishing.NotificationsLib { }
namespace Framework.Publishing.Services.YouTubeService { }
namespace Framework.WinFormsInterop { }
namespace Components.UI.Controls { }
