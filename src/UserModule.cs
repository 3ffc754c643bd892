/*
 * Reports the login state and the current access token by querying App.PlatformServiceSDK on every
 * read; the load, unload and login hooks do nothing.
 */
using VeerYeast;

public class UserModule : Singleton<UserModule>, IModule
{
		public UserModule()
		{
		}

		public static bool IsLogedIn
		{
			get
			{
				return App.PlatformServiceSDK.NativeIfLoggedIn();
			}
		}

		public static string CurrentAccessToken
		{
			get
			{
				return App.PlatformServiceSDK.NativeGetUserToken();
			}
		}

		public void LoadModule()
		{
		}

		public void UnloadModule()
		{
		}

		public void OnLoginFinished(string msg)
		{
		}
}
