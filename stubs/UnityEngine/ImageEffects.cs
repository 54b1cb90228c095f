// Stand-in of the engine maker's standard camera image effects: plain behaviours that render
// nothing here.
using UnityEngine;

public class BloomAndLensFlares : MonoBehaviour {
	public int bloomBlurIterations;
}

public class NoiseEffect : MonoBehaviour { }
