/*
 * Supplies the iOS implementation by returning the IOSFacebook component from FBComponentFactory.
 */
using UnityEngine;

namespace Facebook
{
    public class IOSFacebookLoader : FB.CompiledFacebookLoader
    {
		public IOSFacebookLoader()
        {
        }
		protected override IFacebook fb{
			get{
				return FBComponentFactory.GetComponent<IOSFacebook>();
			}
		}
    }
}
