// Stand-ins, empty on purpose: namespaces that the game's files name in a using but call
// nothing from. Microsoft.Xna.Framework.Storage and .GamerServices are XNA 4 namespaces that
// MonoGame 3.8 dropped; Android.* is Xamarin.Android, whose workload no desktop build has.
namespace Microsoft.Xna.Framework.Storage { }
namespace Microsoft.Xna.Framework.GamerServices { }
namespace Android.App { }
namespace Android.Content { }
namespace Android.OS { }
namespace Android.Runtime { }
namespace Android.Views { }
namespace Android.Widget { }
