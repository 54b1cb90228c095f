/*
 * Moves a reusable score marker: an activate overload sets its texture, start point and speed,
 * FixedUpdate carries and spins it with decaying speed, and deactivate parks it far away instead
 * of destroying it. Markers meeting on layer 10 remove the slower one.
 */
using System;
using UnityEngine;

public class pointArrow : MonoBehaviour {
	private bool active;
	public Vector3 speed;
	public float angularSpeed;
	private int lifeTime;
	
	private PointDisplayManager pointDisplayManager;
	// Use this for initialization
	void Start () {
		active = false;
		GameObject con = GameObject.Find("pointArrows");
		pointDisplayManager = con.GetComponent<PointDisplayManager>();
		
	}
	
	/// <summary>
	/// Speed and spin shrink by 0.9 each step, so from 1.4 the marker travels at most 14 units; the
	/// 87th active step deactivates it.
	/// </summary>
	void FixedUpdate () {
		if(active ){
			transform.position += speed;
			transform.eulerAngles = new Vector3(transform.eulerAngles.x, transform.eulerAngles.y +angularSpeed, transform.eulerAngles.z);
			
			speed*=0.9f;
			angularSpeed*=0.9f;
			
			if(lifeTime > 85){
				deactivate();
				}else{
				lifeTime++;
			}
		}
	}
	
	/// <summary>
	/// Only 1 and 10 set texture and rotation; player 0 starts left and moves left, any other
	/// player starts right and moves right.
	/// </summary>
	public void activate(int points, int player){
		active = true;
		lifeTime = 0;
		if(points == 1){
			gameObject.renderer.material.mainTexture = pointDisplayManager.pointTexture[0];
			transform.eulerAngles = new Vector3(-90,0,0);
		}else if(points == 10){
			gameObject.renderer.material.mainTexture = pointDisplayManager.pointTexture[2];
			transform.eulerAngles = new Vector3(-90,0,0);
		}		
		if( player== 0){
			transform.position = new Vector3(-9.3f,1.8f,-100);	
			speed = new Vector3(-1.4f, 0,0);
		}else{
			transform.position = new Vector3(9.3f,1.8f,-100);
			speed = new Vector3(1.4f, 0,0);
		}
		angularSpeed = 100 + UnityEngine.Random.value*100f;
		
	}
	
	/// <summary>
	/// 2 rises and starts at or below y 3; -10 and -1 fall and start at or above y -12; other
	/// values keep the previous speed and texture.
	/// </summary>
	public void activate(int points, Vector3 pos){
		
		if(points == 2){
			gameObject.renderer.material.mainTexture = pointDisplayManager.pointTexture[1];
			transform.eulerAngles = new Vector3(-90,0,0);
			speed = new Vector3(0,0.8f,0);
			pos.y = Mathf.Min(pos.y, 3.0f);
		}else if(points == -10){
			gameObject.renderer.material.mainTexture = pointDisplayManager.pointTexture[3];
			transform.eulerAngles = new Vector3(90,0,0);
			speed = new Vector3(0,-0.8f,0);
			pos.y = Mathf.Max(pos.y, -12.0f);
		}else if(points == -1){
			gameObject.renderer.material.mainTexture = pointDisplayManager.pointTexture[4];
			transform.eulerAngles = new Vector3(90,0,0);
			speed = new Vector3(0,-0.8f,0);
			pos.y = Mathf.Max(pos.y, -12.0f);
		}
		
		transform.position = pos;
		active = true;
		angularSpeed = 100 + UnityEngine.Random.value*50f;
		lifeTime = 0;
	}
	
	void OnTriggerEnter(Collider collider) {
		if(collider.gameObject.layer == 10){
			pointArrow collarrow = collider.gameObject.GetComponent<pointArrow>();
			// On equal speeds this marker removes itself, and the other marker's handler does the
			// same, so both go.
			if(collarrow.speed.sqrMagnitude < speed.sqrMagnitude){
				collarrow.deactivate();
			}else{
				deactivate();
			}
		}
	}
	
	public void deactivate() {
		active = false;
		transform.position = new Vector3(999,999,999);
	}
}
