/*
 * Animates an object's material alpha and its position each frame, as chosen by inspector flags.
 * Start records the start time and x position, turns the percentage opacities into 0–1 alpha, and
 * can set a fixed alpha once. Update then runs each enabled effect in turn. When fade and
 * ping-pong are both set, it fades, logs a message and returns, so no later effect runs that
 * frame.
 */
using UnityEngine;

public class XYZVisualEffects : MonoBehaviour {

	public bool opacityFlat, opacityFade, opacityBounce, opacityPingPong;
	public float opacityStart, opacityEnd, opacityDuration;

	public bool move, movePingPong;
	public float moveX, moveY, moveZ, speed;

	private SpriteRenderer spriteRenderer;
	private float modOpacityStart, modOpacityEnd;
	private float startTime, startX;
	
	void Start() {
		startTime = Time.time;
		startX = transform.position.x;

		// Opacity fields are percentages, so 50 becomes an alpha of 0.5.
		modOpacityStart = opacityStart / 100;
		modOpacityEnd = opacityEnd / 100;

		if (opacityFlat) {
			Color tmpColor = new Color(1, 1, 1, modOpacityStart);
			transform.GetComponent<Renderer> ().material.color = tmpColor;
		}

	}
	
	void Update () {
		if (opacityFade) {
			OpacityFade();
		} if (opacityFade && opacityPingPong) {
			Debug.Log("You cannot Fade and Twitch a sprite");
			return;
		} if (opacityBounce) {
			OpacityBounce();
		} if (opacityPingPong) {
			OpacityPingPong();
		} if (move) {
			Move();
		} if (movePingPong) {
			MovePingPong();
		}
	}

	private void OpacityFade() {
		// Lerp clamps its factor, so with opacityDuration 0.5 the alpha holds at the end value
		// from two seconds after Start on.
		Color tmpColor = new Color(1, 1, 1, Mathf.Lerp(modOpacityStart, modOpacityEnd, ((Time.time - startTime) * opacityDuration)));
		transform.GetComponent<Renderer> ().material.color = tmpColor;
	}

	private void OpacityBounce() {

	}

	private void OpacityPingPong() {
		// With start 20 and end 60, alpha swings between 0.2 and 0.6.
		Color tmpColor = new Color(1, 1, 1, modOpacityStart + Mathf.PingPong((Time.time * opacityDuration), modOpacityEnd - modOpacityStart));
		transform.GetComponent<Renderer> ().material.color = tmpColor;
	}

	private void Move() {
		// Scaling by deltaTime makes speed per second; Translate moves in local space by default.
		transform.Translate(new Vector3(moveX, moveY, moveZ) * (Time.deltaTime * speed));
	}

	private void MovePingPong() {
		// Only x oscillates, between startX and startX + moveX; y and z keep their current values.
		transform.position = new Vector3(startX + Mathf.PingPong(Time.time * speed, moveX), transform.position.y, transform.position.z);
	}

}
