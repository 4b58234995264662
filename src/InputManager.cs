/*
 * Tracks the pointer from Input.mousePosition and the Fire1 button each frame and drives cursor
 * effects on a UI panel. Update first finds Panel_Cursor and finds or creates a CursorParticle
 * object. On a press it spawns a short-lived Cursor effect, and while the button is held it moves
 * the particle to follow the pointer; once the button is idle it stops the particle. A press
 * counts as a drag once the pointer moves 10% of the screen width from where it started, and
 * Clicked, Moved and GetDeltaPosition report this to other scripts.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

	public class InputManager : MonoBehaviour
	{
		public GameObject panel;
		public UnityEngine.Object	prefabEffectCursor;

		private Vector2	slideStartPosition;

		Vector2 delta = Vector2.zero;
		Vector2 prevPosition;

		/// <summary>
		/// Drag flag: set once the held pointer passes the distance threshold and cleared only on a
		/// frame when Fire1 is neither held nor just released.
		/// </summary>
		bool moved;

		private bool	moving;
		private Vector2 movingStartPos;
		/// <summary>
		/// Unlike moved, this turns true on any change of pointer position after a press, with no
		/// threshold.
		/// </summary>
		private bool movingStart;

		public bool GetMovingStart()
		{
			return movingStart;
		}

		void Start ()
		{
			moved = false;
			moving = false;
			movingStartPos = new Vector2 (0, 0);
			movingStart = false;
		}

		public Vector2 GetLocalPosition()
		{
			Vector2 mPos = GetCursorPosition();
			Vector2 local;

			// Maps pixels to -1..1 on each axis, then scales x to ±960 and y in proportion to the
			// screen's aspect ratio.
			float x = ((mPos.x / Screen.width)-0.5f)*2;
			float y = ((mPos.y / Screen.height)-0.5f)*2;
			
			x *= 960;
			// The y factor is computed in integer arithmetic: for a 1080x1920 screen,
			// 1920*1920/1080 gives 3413 and /2 gives 1706, so the top edge maps to y=1706.
			y *= 1920*Screen.height/Screen.width/2;

			local = new Vector2(x ,y);
			return local;
		}

		void Update ()
		{
			// This runs only while panel is unassigned. A created particle is renamed to drop
			// "(Clone)" so the later Find("CursorParticle") calls reach it.
			if (panel == null) {
				panel = GameObject.Find ("Panel_Cursor");

				GameObject particle = GameObject.Find("CursorParticle");
				if (particle == null) {
					particle = (GameObject)Resources.Load("Prefabs/CursorParticle");
					Vector3 pos = new Vector3(0,0,0);
					Instantiate(particle, pos, Quaternion.identity);
					particle = GameObject.Find("CursorParticle(Clone)");
					particle.name = "CursorParticle";
					particle.transform.parent = panel.transform;	
					particle.transform.localScale = new Vector3(5760, 5760, 5760);
				}
			}

			if( moving ) {
				if( movingStartPos != GetCursorPosition() ) {
					movingStart = true;
				}
			}

			if( Input.GetButtonDown("Fire1") ) {
				moving = true;
				movingStartPos = GetCursorPosition();
				movingStart = false;
				slideStartPosition = GetCursorPosition ();
				Instantiate(prefabEffectCursor);

				// The new effect is found by its clone name and renamed to Cursor at once, so the
				// next press finds only its own fresh instance.
				GameObject newObj = GameObject.Find("Cursor(Clone)");
				newObj.transform.parent = panel.transform;

				Vector2 local;
				local = GetLocalPosition();
				newObj.transform.localPosition = new Vector3(local.x,local.y,-1);
				
				newObj.name = "Cursor";
				
				ParticleSystem particle = newObj.GetComponentInChildren<ParticleSystem>();
				if (newObj != null) {
					if (particle != null) {
						// The effect removes itself after its particle duration, or after 300 s
						// when it has no ParticleSystem.
						Destroy(newObj, particle.duration);
					} 
					else {
						Destroy(newObj, 300.0f);
					}
				}

				if (particle != null) {
					// Play is delayed 0.1 s by playCursor.
					StartCoroutine(playCursor(particle));
				}

				GameObject particleEf = GameObject.Find("CursorParticle");
				particleEf.transform.parent = panel.transform;	
				particleEf.transform.localPosition = new Vector3(local.x,local.y,-1);
				particle = particleEf.GetComponentInChildren<ParticleSystem>();

				if (particle != null) {
					particle.Play();
					particle.enableEmission = true;
				}
			}

			if( Input.GetButton("Fire1") ) {
				// For a screen 1080 px wide, the threshold is 108 px from where the press started.
				if (Vector2.Distance (slideStartPosition, GetCursorPosition ()) >= (Screen.width * 0.1f)) {
					moved = true;
				}

				GameObject particle = GameObject.Find("CursorParticle");
				if (particle != null) {
					Vector2 local;
					local = GetLocalPosition();
					particle.transform.localPosition = new Vector3(local.x,local.y,-1);
				}

			}

			// This skips the release frame, so moved survives until Clicked has read it, and
			// resets on the following idle frame.
			if( !Input.GetButtonUp("Fire1") && !Input.GetButton("Fire1") ) {
				GameObject particle = GameObject.Find("CursorParticle");
				ParticleSystem ps = particle.GetComponent<ParticleSystem>();
				ps.Stop ();
				ps.enableEmission = false;
				moved = false;
				moving = false;
				movingStart = false;
			}

			if (moved) {
				// prevPosition is refreshed every frame, so the first delta after the threshold is
				// crossed covers only the last frame's motion.
				delta = GetCursorPosition () - prevPosition;
			} else {
				delta = Vector2.zero;
			}

			prevPosition = GetCursorPosition ();
		}

		public bool Clicked ()
		{
			// True only on the frame Fire1 is released, and only when that press never became a
			// drag.
			return (!moved) && Input.GetButtonUp("Fire1");
		}

		public Vector2 GetDeltaPosition ()
		{
			return delta;
		}

		public bool Moved ()
		{
			return moved;
		}
		
		public Vector2 GetCursorPosition ()
		{
			return Input.mousePosition;
		}

		public IEnumerator playCursor(ParticleSystem ps) {
			yield return new WaitForSeconds(0.1f);
			ps.Play();
		}
	}
