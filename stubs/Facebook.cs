// Stands in for the Facebook SDK (the sign-in service). A plain stand-in: no network. FB.Init loads the
// platform through the project's own Facebook.IOSFacebookLoader; the sign-in (IOSFacebook) refuses with
// an error unless a test set a signed-in user with IOSFacebook.SetSignedInUser(id, name, email).

using System.Collections.Generic;
using UnityEngine;

namespace Facebook {

	public delegate void InitDelegate();
	public delegate void FacebookDelegate(FBResult result);

	// the answer of a sign-in: Error set when refused, else the user's data
	public class FBResult {
		public string Error;
		public string id;
		public string name;
		public string email;
	}

	// what FB asks of the platform
	public interface IFacebook {
		void Login(string scope, FacebookDelegate callback);
	}

	public sealed class FB {

		private static IFacebook facebook;
		private static List<InitDelegate> pendingInit = new List<InitDelegate>();

		private FB(){
		}

		// the platform, forgotten when its hidden object is gone
		private static IFacebook Platform(){
			UnityEngine.Object o = facebook as UnityEngine.Object;
			if (facebook != null && o == null)
				facebook = null;
			return facebook;
		}

		// loads the platform; the callback comes once FB has it (the loader starts at the next frame)
		public static void Init(InitDelegate onInitComplete){
			if (Platform() != null){
				if (onInitComplete != null)
					onInitComplete();
				return;
			}
			if (onInitComplete != null)
				pendingInit.Add(onInitComplete);
			FBComponentFactory.GetComponent<IOSFacebookLoader>();
		}

		public static void Login(string scope, FacebookDelegate callback){
			IFacebook fb = Platform();
			if (fb == null){
				if (callback != null){
					FBResult r = new FBResult();
					r.Error = "Facebook is not initialized";
					callback(r);
				}
				return;
			}
			fb.Login(scope, callback);
		}

		private static void SetPlatform(IFacebook fb){
			facebook = fb;
			if (fb == null)
				return;
			InitDelegate[] calls = pendingInit.ToArray();
			pendingInit.Clear();
			foreach (InitDelegate d in calls)
				d();
		}

		// base of the platform loaders: when started it hands its platform to FB
		public abstract class CompiledFacebookLoader : MonoBehaviour {

			protected abstract IFacebook fb { get; }

			void Start(){
				FB.SetPlatform(fb);
			}
		}
	}

	// gets or adds components on one hidden object, kept across scenes
	public static class FBComponentFactory {

		public const string gameObjectName = "UnityFacebookSDKPlugin";

		private static GameObject facebookGameObject;

		private static GameObject FacebookGameObject {
			get {
				if (facebookGameObject == null){
					facebookGameObject = new GameObject(gameObjectName);
					UnityEngine.Object.DontDestroyOnLoad(facebookGameObject);
				}
				return facebookGameObject;
			}
		}

		public static T GetComponent<T>() where T : MonoBehaviour {
			GameObject go = FacebookGameObject;
			T c = go.GetComponent<T>();
			if (c == null)
				c = go.AddComponent<T>();
			return c;
		}
	}

	// the sign-in on the device: refuses unless a test set a signed-in user
	public class IOSFacebook : MonoBehaviour, IFacebook {

		private static string userId;
		private static string userName;
		private static string userEmail;

		// test toggle: the user that the sign-in answers with (null id: nobody signed in)
		public static void SetSignedInUser(string id, string name, string email){
			userId = id;
			userName = name;
			userEmail = email;
		}

		public static void ClearSignedInUser(){
			SetSignedInUser(null, null, null);
		}

		public void Login(string scope, FacebookDelegate callback){
			FBResult r = new FBResult();
			if (string.IsNullOrEmpty(userId)){
				r.Error = "Facebook sign-in refused: no signed-in user";
			}
			else{
				r.id = userId;
				r.name = userName;
				r.email = userEmail;
			}
			if (callback != null)
				callback(r);
		}
	}
}

namespace Facebook.MiniJSON {
	// placeholder, so that `using Facebook.MiniJSON;` names a namespace that exists
	public class MiniJSONPlaceholder {
	}
}
