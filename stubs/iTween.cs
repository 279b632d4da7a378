// Stand-in for iTween, which cannot be had here: RotateAdd and MoveAdd with the ease and loop types that
// Coin uses. Each tween is a component on its target that turns or moves it, about its own axes, every frame.
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour {

	public enum EaseType { linear, easeOutCirc }
	public enum LoopType { loop, pingPong }

	private bool rotate;
	private Vector3 amount;
	private float time;
	private EaseType easeType;
	private LoopType loopType;
	private float elapsed;
	private float applied;

	public static Hashtable Hash(params object[] args) {
		Hashtable table = new Hashtable();
		for (int i = 0; i < args.Length; i += 2)
			table[args[i]] = args[i + 1];
		return table;
	}

	public static void RotateAdd(GameObject target, Hashtable args) { Add(target, args, true); }

	public static void MoveAdd(GameObject target, Hashtable args) { Add(target, args, false); }

	static void Add(GameObject target, Hashtable args, bool rotate) {
		iTween tween = target.AddComponent<iTween>();
		tween.rotate = rotate;
		tween.amount = new Vector3(Read(args, "x"), Read(args, "y"), Read(args, "z"));
		tween.time = Read(args, "time");
		tween.easeType = (EaseType)args["easetype"];
		tween.loopType = (LoopType)args["looptype"];
	}

	static float Read(Hashtable args, string key) { return args.ContainsKey(key) ? (float)args[key] : 0f; }

	// Moves by the eased share of the amount that this frame adds; a finished pass starts again from where
	// it ended, and pingPong comes back the other way.
	void Update() {
		elapsed += Time.deltaTime;
		if (elapsed >= time) {
			Apply(1f - applied);
			elapsed -= time;
			applied = 0f;
			if (loopType == LoopType.pingPong)
				amount = -amount;
		}
		float t = elapsed / time;
		float eased = easeType == EaseType.linear ? t : (float)System.Math.Sqrt(1f - (t - 1f) * (t - 1f));
		Apply(eased - applied);
		applied = eased;
	}

	void Apply(float share) {
		if (rotate)
			transform.Rotate(amount.x * share, amount.y * share, amount.z * share);
		else
			transform.Translate(amount * share, Space.Self);
	}
}
