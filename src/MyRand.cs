using UnityEngine;

/// <summary>
/// A simple client side Rand that can be set to calculate with a set seed.
/// 
/// In the client code use:
/// 
///  MyRand myrand = MyRand.getInstance();
/// If we want to switch to a certain seed:
///	 myrand.setSeed(1);
///	Then each time they want a rand value calculated it need to call:
///	 int rand = myrand.rand();
/// 
/// </summary>
public class MyRand : MonoBehaviour {
	private static MyRand instance;
	private static GameObject _Container;

	public int seedNum;
	public ulong nowRandNum;

	public static MyRand getInstance(){
		if(instance == null){
			_Container = new GameObject();
			_Container.name = "singleton MyRand";
			instance = _Container.AddComponent<MyRand>();
			GameObject managers = GameObject.Find("Managers");
			if(managers != null)
				_Container.transform.parent = managers.transform;
			DontDestroyOnLoad(_Container);
		}
		return instance;
	}

	/// <summary>
	/// Linear congruential step on 64 bits that wraps on overflow. The low 32 bits are read as a
	/// signed int and divided by 69069, so results lie in -31091..31091.
	/// </summary>
	private int _rand(ref ulong nowRandNum_){
		nowRandNum_ = nowRandNum_*1103515245 + 12345;
		return (int)nowRandNum_ / 69069;
	}

	public int rand(){
		return _rand(ref nowRandNum);
	}
	
	public int rand(int max){
		var num = Mathf.Abs(rand());
		// max must be positive, since 0 throws DivideByZeroException. The result is 0..max-1 for
		// max up to 31092.
		return num % max;
	}

	public void setSeed(int seed){
		seedNum = seed;
		// A negative seed wraps to a large ulong. The same seed replays the same sequence.
		nowRandNum = (ulong)seed;
	}

	public int getSeed(){
		return seedNum;
	}
}
