/*
 * Loads a prefab from Resources at the root directory joined with the pair's name, then
 * instantiates it. It returns the instance's component of the pair's Type, cast to HijackKit. It
 * returns null when the pair is empty or nothing loads.
 */
using System;
using System.Collections.Generic;

namespace Hijack.Instantiate{
	public class Factory
	{
		public static HijackKit CreateInstance(KeyValuePair<Type, string> i_instancePair , string i_rootDirectory){
			
			if(i_instancePair.Equals(new KeyValuePair<Type, string>()) || i_instancePair.Value == string.Empty){
				return null;
			}
			
			// This is plain concatenation, so the root directory must end with its own separator.
			// For example, "kits/" + "Menu" gives "kits/Menu".
			var _path = i_rootDirectory + i_instancePair.Value;
			var _load = UnityEngine.Resources.Load(_path);
			if(_load == null){
				UnityEngine.Debug.Log(string.Format("Hijack.Instantiate Factroy : {0} not found." , _path));
				return null;
			}
			var _instance = UnityEngine.Object.Instantiate(_load) as UnityEngine.GameObject;
			// GetComponent by Type gives null when the instance has no such component, and the
			// as-cast also gives null for a component that is not a HijackKit.
			return _instance.GetComponent(i_instancePair.Key) as HijackKit;
		}
	}
}
