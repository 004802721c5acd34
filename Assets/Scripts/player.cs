/*
 * Runs one ski jump from the start bar to the outrun. Update reads touches and moves the jumper
 * through its phases, tracked by the flags playerSitting, playerJumped, flyEnded and playerLanded
 * and by the delay timer, which is reset at each phase change. FixedUpdate drifts the wind, sets
 * the flight pitch and lift from it, and adds up the distance along ground tagged "bula".
 * Collision callbacks end the jump: they pick a landing type, start scoring through results and
 * award experience, and a fall turns the bone hierarchy into a ragdoll through rag. wind() sets
 * the shared wind before a jump, and changeVis loads the outfit and ski textures.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class player : MonoBehaviour {
/// <summary>
/// Scales how much pitch error costs in flight: accNow = (100 - error*difficulty)/100, so a 10
/// degree error at 3 gives 0.7.
/// </summary>
public float difficulty = 3f;
public float equipementModifier = 1f;
private Rigidbody rg;
private results rs;//reference do skryiptu z wynikami
public AudioClip startClip,jumpClip,landClip,fallClip;
private AudioSource jumperAS1,jumperAS2;
public bool testing;
public bool testPoor=false;
/// <summary>
/// When above zero it is the lowest share of jumpForce a jump can get; at zero or below it is
/// ignored.
/// </summary>
public float jumpMinPercentage = -0.5f;
/// <summary>
/// Vertical velocity forced on the jumper when the tap comes with the ski tips 5 m or more before
/// the takeoff point.
/// </summary>
public float velocityYValue = -0.55f;
/// <summary>
/// Every jump impulse is divided by fixedDeltaTime*100, so at the default 0.02 s step it is halved.
/// </summary>
public float jumpForce = 10000f;
public static int[] playerSkills = new int[9];

public bool playerSitting = true;//czy gracz jest przygotowany do skoku
/// <summary>
/// When positive, it replaces the horizontal velocity at takeoff if the skis are close enough to
/// the edge.
/// </summary>
public float playerXSpeed = 0;
public float testWindX = 0f;
public float testWindY = 0f;
/// <summary>
/// When set, every jump gets full jumpForce, and jumpLiftForce is cut by up to 20% for a poorly
/// timed tap.
/// </summary>
public bool overTheTop = false;
/// <summary>
/// Base lift in flight, scaled by pitch accuracy, equipment and vertical wind each physics step.
/// </summary>
public float jumpLiftForce = 100f;
public bool playerJumped = false;
public bool playerLanded = false;
public bool flyEnded = false;
/// <summary>
/// Lift computed in the last physics step of the flight.
/// </summary>
public float noszenie = 0f;

public static float touchSense = 100f;
/// <summary>
/// Seconds since the last phase change; each input gate checks it, so taps are ignored for a while
/// after each phase change.
/// </summary>
private float delay=0f;
/// <summary>
/// Holds Time.time of the takeoff; on touchdown it is replaced by the flight duration.
/// </summary>
private float jumpTime=-1f;
private Vector3 lastTouch = Vector3.zero;
/// <summary>
/// Direction of the lift force, set to unit up in Start.
/// </summary>
private Vector3 additiveVec;
public float touchDeltaY = 0f;
public float prevMouseY = 0f;
private Transform skisEnd,jumpEnd;
private bool firstRayHit = false;
/// <summary>
/// Path length over ground tagged "bula", summed between successive raycast hits under the ski
/// ends; half of it becomes the points.
/// </summary>
private float distance=0f;
/// <summary>
/// Seconds since the last random wind impulse; a new one is drawn every 0.2 s.
/// </summary>
private float timePassed=0f;

private float windSense = 10f;
public static float scrYDPI = 200f;
private float deltaWindX = 0f;
private float deltaWindY = 0f;

/// <summary>
/// Set by a first single tap on the inrun; a second tap then triggers the jump, and firstTouchTime
/// times the gap between them.
/// </summary>
private bool bFirstTouch = false;
private float firstTouchTime;

/// <summary>
/// Wind components kept as signed squares, so 0.4 becomes 0.16 and -0.4 becomes -0.16.
/// </summary>
public static float tempWindX = 0f;
public static float tempWindY = 0f;
public static Vector3 windLiftForce;
/// <summary>
/// Shared wind vector that drives flight; its length is clamped to 0.37 each physics step.
/// </summary>
public static Vector3 windVSpeed;
public static float npcWind;

public bool playerGo=false;
public Transform ll;
/// <summary>
/// The outrun is slowed down hard only after the jumper passes this x, read once in Awake.
/// </summary>
private float lastLineX;
public float windSpeed = 0;
private float windAngle = 0;
private float landingTime = 0f;
/// <summary>
/// 0 for a clean landing, 1 for a landing with the ground too close, 2 for a fall; it lowers the
/// experience reward.
/// </summary>
private int landingType = 0;
private Transform arrTrans;
private Text windSpeedText;
/// <summary>
/// Pitch torque from the wind, eased toward the target of each quadrant.
/// </summary>
private float resist;
private Animator anim;
private game_ui_stuff canvasStuff;

//ragdoll
public Component[] bones;
public bool isDead = false;
private GameObject hips,spine,head,lArm,lForearm,rArm,rForearm,lThigh,lShin,rThigh,rShin;
private Transform skiOne, skiTwo;
/// <summary>
/// Joint limits are structs, so each field is set once in Awake and copied into every joint that
/// rag builds.
/// </summary>
private SoftJointLimit limit0,limitMinus30,limit30,limitMinus90,limit15,limit70,limit180,limitMinus180;
private Vector3 zVec = new Vector3(0f,0f,1f);
private SoftJointLimitSpring thighSpring,armSpring;

//tutorial
public static bool bPaused = false;
private Text tutTxt;
private GameObject tutBox = null;
private GameObject tutLeft, tutRight, tutSUp, tutSDown;
private GameObject tutBG;
private GameObject accBar;
private Text accText;
private float accNow=0f;
public static bool tutorial = false;

//Gui exp
public IngameExp iexp;
/// <summary>
/// Touches inside this corner square are ignored by every jump and landing gate.
/// </summary>
private Rect pauseRect;
    
void Awake(){
	testing = false;
	jumperAS1 = GetComponent<AudioSource>();
	jumperAS2 = gameObject.AddComponent<AudioSource>();
	
	arrTrans = GameObject.Find("Arrow").transform;
	windSpeedText = GameObject.Find("WindSpeed").GetComponent<Text>();
	skisEnd = GameObject.Find("Skis End").transform;
	jumpEnd = GameObject.Find("Jump Point").transform;
	
	anim = GameObject.Find("Ski Jumper Anim").GetComponent<Animator>();
	
	rg = GetComponent<Rigidbody>();
	rs = GameObject.Find("Jumping Canvas").GetComponent<results>();
	canvasStuff = GameObject.Find("Jumping Canvas").GetComponent<game_ui_stuff>();
	Transform start = GameObject.Find("Start").transform;
	// Places the jumper on the start bar, tilted 40 degrees down the inrun, and resets the shadow
	// to follow it.
	transform.position = start.position + new Vector3(0.7f,-0.58f,0f);
    transform.rotation = Quaternion.Euler(0f, 0f, -40f);
    GameObject.Find("Shadow").transform.position = transform.position + new Vector3(0f, 3f, 0f);
    GameObject.Find("Shadow").GetComponent<DynamicShadowProjector.DrawTargetObject>().ResetPosition();
	
	lastLineX = ll.position.x;
	
	hips = transform.FindChild("Ski Jumper Anim/rig/root/ORG-hips").gameObject;
	spine = transform.FindChild("Ski Jumper Anim/rig/root/ORG-hips/ORG-spine").gameObject;
	head = transform.FindChild("Ski Jumper Anim/rig/root/ORG-hips/ORG-spine/ORG-chest/ORG-neck/ORG-head").gameObject;
	lArm = transform.FindChild("Ski Jumper Anim/rig/root/ORG-hips/ORG-spine/ORG-chest/ORG-shoulder.L/ORG-upper_arm.L").gameObject;
	lForearm = transform.FindChild("Ski Jumper Anim/rig/root/ORG-hips/ORG-spine/ORG-chest/ORG-shoulder.L/ORG-upper_arm.L/ORG-forearm.L").gameObject;
	rArm = transform.FindChild("Ski Jumper Anim/rig/root/ORG-hips/ORG-spine/ORG-chest/ORG-shoulder.R/ORG-upper_arm.R").gameObject;
	rForearm = transform.FindChild("Ski Jumper Anim/rig/root/ORG-hips/ORG-spine/ORG-chest/ORG-shoulder.R/ORG-upper_arm.R/ORG-forearm.R").gameObject;
	lThigh = transform.FindChild("Ski Jumper Anim/rig/root/ORG-hips/ORG-thigh.L").gameObject;
	lShin = transform.FindChild("Ski Jumper Anim/rig/root/ORG-hips/ORG-thigh.L/ORG-shin.L").gameObject;
	rThigh = transform.FindChild("Ski Jumper Anim/rig/root/ORG-hips/ORG-thigh.R").gameObject;
	rShin = transform.FindChild("Ski Jumper Anim/rig/root/ORG-hips/ORG-thigh.R/ORG-shin.R").gameObject;

	limitMinus30.limit = -30f; limit30.limit = 30f;
	limitMinus90.limit = -90f; limit15.limit = 15f;
	limit70.limit = 70f;
	limit180.limit = 180f;
	limitMinus180.limit = -180f;
	thighSpring.spring = 1000f; thighSpring.damper = 20f;
	armSpring.damper = 30f;
	
	skiOne = transform.FindChild("Ski Jumper Anim/rig/root/ORG-hips/ORG-thigh.L/ORG-shin.L/ORG-foot.L/ORG-toe.L/ski.L");
	skiTwo = transform.FindChild("Ski Jumper Anim/rig/root/ORG-hips/ORG-thigh.R/ORG-shin.R/ORG-foot.R/ORG-toe.R/ski.R");
	
	tutBox = GameObject.Find("StartBox");
	// Outside the tutorial the hint box is hidden; inside it, the hint parts are found once and
	// hidden until their step comes.
	if (!tutorial && tutBox){
		tutBox.SetActive(false);
	} else if (tutorial && tutBox){
		tutTxt = GameObject.Find("StartText").GetComponent<Text>();
		tutLeft = GameObject.Find("touchLeft");
		tutRight = GameObject.Find("touchRight");
		tutSDown = GameObject.Find("swipeDown");
		tutSUp = GameObject.Find("swipeUp");
		tutBG = GameObject.Find("StartBG");
		accBar = GameObject.Find("AccBar");
		accText = GameObject.Find("AccText").GetComponent<Text>();
		tutLeft.SetActive(false);
		tutRight.SetActive(false);
		tutSDown.SetActive(false);
		tutSUp.SetActive(false);
		accBar.transform.parent.gameObject.SetActive(false);
	}
	iexp = GameObject.Find("Experience").GetComponent<IngameExp>();
	iexp.gameObject.SetActive(false);
	// The tutorial changes timeScale, so pause and time scale are reset for each new jump scene.
	bPaused = false;
	Time.timeScale = 1f;
}

void Start(){
	additiveVec = Vector3.up;
	additiveVec.Normalize();
	if (testing){
		// Test wind is squared with its sign kept, the same mapping wind() uses; Lerp clamps its
		// t, so npcWind stays between 0.95 and 1.
		tempWindX = Mathf.Sign(testWindX) * testWindX * testWindX; tempWindY = Mathf.Sign(testWindY) * testWindY * testWindY;
		windVSpeed = new Vector3(tempWindX,tempWindY,0f);
		npcWind = Mathf.Lerp(0.95f,1f,tempWindY + 0.5f);
	}
	// Gathers the rigidbodies present before rag adds the per-limb ones.
	bones = gameObject.GetComponentsInChildren<Rigidbody>();
	// Square in the bottom-left corner of the screen, 15% of the screen height on each side, in
	// the same pixel space as touch positions.
	pauseRect = new Rect(0f,0f,Screen.height * 0.15f,Screen.height * 0.15f);
}
    
void Update(){
	if (playerGo && !bPaused) {
		// Slide sound gets louder with speed, reaching 0.6 at 40 m/s; at 20 m/s it is 0.3.
		jumperAS1.volume = Mathf.Lerp(0f,0.6f,rg.velocity.magnitude/40f);
		if (playerSitting){//zjazd+skok
			// First tap after one second in this phase starts the inrun; zjazd releases the body
			// later.
			if (Input.touchCount > 0 && Input.touches[0].phase == TouchPhase.Began && delay > 1f && !pauseRect.Contains(Input.touches[0].position)){
				if (tutorial && tutBox){
					tutBox.SetActive(false);
				}
				anim.SetTrigger("start");
				playerSitting = false;
				StartCoroutine(zjazd ());//zjeżdzanie
				delay = 0f;
			}
		} else if (!playerJumped && !playerLanded) {
			if (tutorial){
				// In the last 30 m before the edge, time slows with the distance left: 15.5 m left
				// gives t 0.5 and timeScale 0.525.
				if (transform.position.x > jumpEnd.position.x - 30f){
					if (tutBox && !tutBox.activeSelf){
						tutTxt.text = "Tap with 2 fingers at the same time to jump";
						tutBox.SetActive(true);
						Gestures._this.type = 2;
					}
					float slowMo = (jumpEnd.position.x - transform.position.x)/31f;
					Time.timeScale = Mathf.Lerp(0.05f,1f,slowMo);
				}
			}
			// && binds tighter than ||, so the jump fires either on two fingers landing in the
			// same frame or on any new tap once bFirstTouch is armed.
			if ((Input.touchCount > 1 && Input.touches[0].phase == TouchPhase.Began && Input.touches[1].phase == TouchPhase.Began && !pauseRect.Contains(Input.touches[0].position) && ! pauseRect.Contains(Input.touches[1].position)) || 
			    ((Input.touchCount > 0 && Input.touches[0].phase == TouchPhase.Began && !pauseRect.Contains(Input.touches[0].position)) || (Input.touchCount > 1 && Input.touches[1].phase == TouchPhase.Began && !pauseRect.Contains(Input.touches[1].position))) && bFirstTouch){
 				// The jump is ignored during the first three seconds of the inrun.
 				if (delay>3f){
					
					//sprawdzamy czas do następnego naciśnięcia
					float mod = 1f;
					// Gap between arming tap and jump tap: 0.05 s gives mod 0.505 and 0.1 s or
					// more gives 0.01; mod stays 1 if no arming tap was ever made.
					if(firstTouchTime!= 0f){
						mod = Mathf.Lerp(1f,0.01f,(Time.time - firstTouchTime)*10f);
					}
					Vector3 jumpDist = jumpEnd.position - transform.position;
					float jfora = 0f;
					// Late jump with the skis past the edge: jfora falls from 0.2 to -0.3 as the
					// body gets farther away, so 2 m away gives -0.05, which pushes down.
					if(skisEnd.position.x  > jumpEnd.position.x + 0.3f){
						jfora = Mathf.Lerp(0.2f,-0.3f,jumpDist.magnitude*0.25f);
						rg.AddForce(Vector3.up * jumpForce * jfora/(Time.fixedDeltaTime * 100));
						if(skisEnd.position.x < (jumpEnd.position.x + 3f) && playerXSpeed > 0f){
							rg.velocity = new Vector3(playerXSpeed,rg.velocity.y,rg.velocity.z);
						}
					} else {
						// On the table jfora falls from 1.1 with distance times mod: 2 m and mod 1
						// give t 0.7 and jfora 0.33, and a small mod keeps it near the cap of 1.
						jfora = Mathf.Lerp(1.1f,0f,jumpDist.magnitude*mod*0.35f);
						if(jfora > 1f){
							jfora = 1f;
						}
						float skia = (jumpEnd.position.x - skisEnd.position.x);
						// Between 8 m before and 0.3 m past the edge, vertical speed is blended
						// toward velocityYValue: at 5 m or more it is fully replaced, and at 6.5 m
						// t is 0.3.
						if(skia < 8f && skia > -0.3f && !testing){
							rg.velocity = new Vector3(rg.velocity.x,Mathf.Lerp(velocityYValue,rg.velocity.y,(skia - 5f)/5f),rg.velocity.z);
						}
						// With overTheTop, jfora 0.5 cuts jumpLiftForce by 10%.
						if(overTheTop){
							rg.AddForce(Vector3.up * jumpForce/(Time.fixedDeltaTime * 100));
							jumpLiftForce *= (1f - 0.2f * Mathf.Lerp(1f,0f,jfora));
						} else if(jumpMinPercentage > 0f){
							rg.AddForce(Vector3.up * jumpForce * Mathf.Lerp(jumpMinPercentage,1f,jfora)/(Time.fixedDeltaTime * 100));
						} else {
							rg.AddForce(Vector3.up * jumpForce * jfora/(Time.fixedDeltaTime * 100));
						}
						// Within 5 m of the edge, a positive playerXSpeed also fixes horizontal
						// speed.
						if(skisEnd.position.x > (jumpEnd.position.x - 5f) && playerXSpeed > 0f){
							rg.velocity = new Vector3(playerXSpeed,rg.velocity.y,rg.velocity.z);
						}
					}
					canvasStuff.showJumpAcc(jfora);
					if (tutorial && tutBox){
						tutTxt.text = "Swipe 1 finger up/down to control the player";
						tutSDown.SetActive(true);
						tutSUp.SetActive(true);
						accBar.transform.parent.gameObject.SetActive(true);
						Gestures._this.type = 3;
					}
					playerJumped = true;
					jumpTime = Time.time;
					bFirstTouch = false;
					anim.SetTrigger("jump");
					StartCoroutine(lot());
					jumperAS1.Stop();
					// The jump sound plays only when the skis have not yet passed the edge.
					if(skisEnd.position.x < jumpEnd.position.x){
						jumperAS2.PlayOneShot(jumpClip);
					}
					delay = 0f;
				}
		} else if (Input.touchCount > 0){//musimy pierw nacisnąć upodzone lewo lub prawo
			if (Input.GetTouch(0).phase == TouchPhase.Began && delay > 1f){
				bFirstTouch = true;
				firstTouchTime = Time.time;
			}
		}
		} else if (playerJumped && !playerLanded) {
			if (tutorial){
				// In the first two seconds of flight, time speeds up from near stop: delay 0.25
				// gives t 0.5 and timeScale 0.525.
				if (delay < 2f){
					Time.timeScale = Mathf.Lerp(0.05f,1f,delay*2f);
				} else {
					RaycastHit hit;
					if (Physics.Raycast(skisEnd.position, -Vector3.up, out hit, 1000f)){
						// After three seconds, ground within 8 m shows the landing hint once, and
						// time slows with the height left.
						if(hit.transform.tag == "bula" && hit.distance < 8f && delay > 3f){
							if (tutBox && Gestures._this.type != 4){
								tutTxt.text = "Tap with 2 fingers at the same time to land";
								tutSDown.SetActive(false);
								tutSUp.SetActive(false);
								tutBG.SetActive(true);
								tutBox.SetActive(true);
								Gestures._this.type = 4;
							}
							float slowMo = (hit.distance)/8f;
							Time.timeScale = Mathf.Lerp(0.05f,1f,slowMo);
						} else {
							Time.timeScale = 1f;
						}
					}
				}
			}
			if (Input.touchCount > 0 && delay > 0.3f){//touch
				Touch touch = Input.touches[0];
				if (touch.phase == TouchPhase.Moved){
					// Vertical swipe becomes a pitch rate: 10 px at 200 dpi, dt 0.02 and sense 100
					// gives 2200*100*0.05*0.02 = 220.
					touchDeltaY = 2200f * touchSense * ((touch.deltaPosition.y/scrYDPI)*Time.deltaTime);
				}else {
					touchDeltaY = 0f;
				}
			} else {
				touchDeltaY = 0f;
			}
			// Landing needs two touches outside the pause square and 1.5 s of flight, and it can
			// only happen once because flyEnded is set.
			if(Input.touchCount > 1 && delay > 1.5f && !flyEnded && !pauseRect.Contains(Input.touches[0].position) && !pauseRect.Contains(Input.touches[1].position)){
				anim.animatePhysics = true;
				flyEnded = true;
				RaycastHit hit;
				bool cleanLanding = false;
				if (Physics.Raycast(skisEnd.position, -Vector3.up, out hit, 1000f)){
					// Clean only if the ski ends are more than 1.5 m above the landing slope;
					// otherwise landingType becomes 1.
					if(hit.transform.tag == "bula" && hit.distance > 1.5f){
						cleanLanding = true;
					}
				}
				if(cleanLanding){
					anim.SetTrigger("land");
				} else {
					anim.SetTrigger("landb");
					landingType = 1;
				}
				StartCoroutine(polad());
				landingTime = Time.time;
				if(tutorial){
					accBar.transform.parent.gameObject.SetActive(false);
				}
			}
		}
		//accBar
		if (tutorial){
			// Bar width is 290 times accNow clamped to 0..1; the label thresholds are 0.3, 0.6 and
			// 0.93.
			accBar.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal,290f*Mathf.Lerp(0f,1f,accNow));
			accText.text = accNow<0.3f?"Bad":accNow<0.6f?"Poor":accNow<0.93f?"Good":"Perfect";
		}
		delay += Time.deltaTime;
	}
	// The wind indicator is updated every frame in all phases, even when paused.
	arrTrans.rotation = Quaternion.Euler(0f, 0f, 360f - windAngle);
    windSpeedText.text = windSpeed.ToString("F2") + "m/s";
}
/// <summary>
/// Inrun timing: after 1.4 s physics takes over the body, after 0.2 s more the start and slide
/// sounds play, and after a further 1 s the banner is hidden.
/// </summary>
public IEnumerator zjazd(){
	float fireTime=Time.time + 1.4f;
	while(fireTime > Time.time){
		yield return null;
	}
	rg.isKinematic = false;
	fireTime=Time.time + 0.2f;
	while(fireTime > Time.time){
		yield return null;
	}
	jumperAS2.PlayOneShot(startClip);
	jumperAS1.Play();
	fireTime=Time.time + 1f;
	while(fireTime > Time.time){
		yield return null;
	}
    if(ads._this){ ads._this.bannerHide(true); }
}

/// <summary>
/// After landing, low drag lets the jumper glide for 2.5 s, then the slow-down animation is picked
/// from distance against the K point.
/// </summary>
public IEnumerator polad(){//zwalnia i kończymy punktację
	float fireTime=Time.time + 2.5f;
	rg.drag = 0.05f;
	while(fireTime > Time.time){
		yield return null;
	}
	// Above 2.2 times kPoint and below 1.6 times kPoint get their own animations; the middle range
	// gets the default one.
	if (distance > (rs.kPoint*2.2f)){
		anim.SetTrigger("slowerh");
	} else if(distance < (rs.kPoint*1.6f)){
		anim.SetTrigger("slowers");
	} else {
		anim.SetTrigger("slower");
	}
	fireTime=Time.time + 1f;
	while(fireTime > Time.time){
		yield return null;
	}
	// Drag is raised to 0.5 only after the body passes the line read into lastLineX.
	while(lastLineX > transform.position.x){ yield return null; }
	
	rg.drag = 0.5f;
}

/// <summary>
/// Switches to the flight pose 1.2 s after takeoff.
/// </summary>
public IEnumerator lot(){//czas lotu
	float fireTime=Time.time + 1.2f;
	while(fireTime > Time.time){
		yield return null;
	}
	anim.SetTrigger("Fly");
}

void FixedUpdate(){
	// Sum of absolute components times 10, capped at 3.7, so (0.1, -0.2) gives 3.0.
	windSpeed = getWindSpeed(windVSpeed.x, windVSpeed.y);
	windAngle = AngleV2(windVSpeed.x, windVSpeed.y);
    // A value of exactly 360 becomes 0, so the quadrant checks below work in [0,360).
    if (windAngle < 0f || windAngle == 360f)
        windAngle = 360 - windAngle;
	//prostujemy gracza
	if(playerJumped && !playerLanded){
		float angle = windAngle;
		// First quadrant (0-90 degrees): resistP moves from 1.1 to 0.9 and vWind from 0.03 to 0
		// per m/s; angle 45 at speed 2 gives t 3, clamped, so resistP is 0.9.
		float resistP = Mathf.Lerp(1.1f,0.9f,(angle * windSpeed)/30f);//wiatr z przodu
		float vWind = Mathf.Lerp(0.03f,0f,angle/90f) * windSpeed;//nosi
		
		Vector2 swave = new Vector2(310f,307f);
		
		// In each later quadrant, angle is shifted to 0-90 so that resist, vWind and the target
		// pitch in swave are interpolated within that quadrant.
		if(windAngle > 90f && windAngle < 180f){
			swave = new Vector2(307f,317f);
			angle -= 90f;
			resistP = Mathf.Lerp(-1f,-1.3f,(angle * windSpeed)/25f);
			vWind = Mathf.Lerp(0f,-0.02f,angle/90f) * windSpeed;
		} else if(windAngle >= 180f && windAngle < 270f){
			swave = new Vector2(317f,313f);
			angle -= 180f;
			resistP = Mathf.Lerp(-1.3f,-1f,(angle * windSpeed)/25f);
			vWind = Mathf.Lerp(-0.02f,0.01f,angle/90f) * windSpeed;
		} else if(windAngle >= 270f && windAngle < 360f){
			swave = new Vector2(313f,310f);
			angle -= 270f;
			resistP = Mathf.Lerp(0.9f,1.1f,(angle * windSpeed)/30f);
			vWind = Mathf.Lerp(0.01f,0.03f,angle/90f) * windSpeed;
		}
		
		// resist moves 10% of the way to its new target each step, which smooths sudden wind
		// shifts.
		resist = Mathf.Lerp(resist,resistP,0.1f);
		float windWave = Mathf.Lerp(swave.x,swave.y,angle/90f);
		
		// Angular velocity is mostly removed each step, so pitch is set only by the code below.
		if (rg.angularVelocity.magnitude > 0.001f){
			rg.angularVelocity = rg.angularVelocity * 0.1f;
		}
		// Pitch is kept within 290..359 degrees; values of 359 or more and those wrapped to below
		// 20 snap to 359.
		if(transform.rotation.eulerAngles.z > 359f || transform.rotation.eulerAngles.z < 20f){
			transform.rotation = Quaternion.Euler(0f,0f,359f);
		} else if(transform.rotation.eulerAngles.z < 290f){
			transform.rotation = Quaternion.Euler(0f,0f, 290f);
		}
		// For the first 0.5 s the body eases to the wind's target pitch; afterwards wind torque
		// and the swipe rate turn it: resist 1 gives 0.2 degrees per 0.02 s step.
		if(delay < 0.5f){
			transform.rotation = Quaternion.Euler(0f,0f,Mathf.Lerp(transform.rotation.eulerAngles.z,windWave,10f*Time.fixedDeltaTime));
		} else if(!testing) {
			rg.MoveRotation(rg.rotation * Quaternion.Euler(new Vector3(0f, 0f, resist * windSense + touchDeltaY) * Time.fixedDeltaTime));
		}
		
		float dif = Mathf.Abs(transform.rotation.eulerAngles.z - windWave);
		// Accuracy is the gap to the target pitch: at 320 against 310 with difficulty 3 it is 0.7,
		// and it can go below zero.
		accNow = (100f - dif*difficulty)/100f;
		if (testing){
			if(testPoor){
				noszenie = jumpLiftForce * (100f - 15f * difficulty)/100f * equipementModifier + jumpLiftForce * vWind * 0.1f;
			} else {
				noszenie = jumpLiftForce * 1f * equipementModifier + jumpLiftForce * vWind * 0.1f;
			}
		} else {
			noszenie = jumpLiftForce * accNow * equipementModifier + jumpLiftForce * vWind * 0.1f;
		}
		// Lift is scaled by 0.01 and reduced to a tenth once landing has been triggered.
		rg.AddForce(additiveVec * noszenie * (flyEnded? 0.1f : 1f) * 0.01f);
	}
	if (flyEnded){
		// After the landing tap, extra downward force brings the jumper to the slope.
		rg.AddForce(Vector3.down * 1000f * 0.01f);
	}
	
	if (flyEnded && !playerLanded){
		rg.AddForce(-Vector3.up * 100000f * 0.01f);//inaczej nie poleci
    } else if (playerLanded && delay < 1f && !isDead) {
		// In the first second after touchdown the body is pressed down, falling off linearly: at
		// delay 0.5 the force is 7500. Spin is damped by 5% each step.
		rg.AddForce(-Vector3.up * Mathf.Lerp(1.5f,0f,delay) * 1000000f * 0.01f);
        rg.angularVelocity = rg.angularVelocity * 0.95f;
	}
	
	//tablica emisji losowych obciążeń
	if(timePassed > 0.2f){
		timePassed = 0f;
		deltaWindX = Random.Range(-0.03f,0.03f);
		deltaWindY = Random.Range(-0.03f,0.03f);
	}
	if (!playerLanded){
		// Distance is measured only before touchdown and once the skis pass the edge; the first
		// hit only seeds lastTouch, so it adds zero.
		if (skisEnd.position.x >= jumpEnd.position.x){
			if(jumperAS1.isPlaying){
				jumperAS1.Stop();
			}
			RaycastHit hit;
			if (Physics.Raycast(skisEnd.position, -Vector3.up, out hit, 1000f)){
				if(hit.transform.tag == "bula"){
					if(!firstRayHit){
						lastTouch = hit.point;
						firstRayHit = true;
					}
					distance += (lastTouch-hit.point).magnitude;
					lastTouch = hit.point;
				}
			}
		}
	}
	if(!testing){
		windVSpeed.x += deltaWindX * Time.fixedDeltaTime;//dodajemy impuls wiatru co 0.2s
		windVSpeed.y += deltaWindY * Time.fixedDeltaTime;//dodajemy impuls wiatru co 0.2s
	}
	// The wind vector is rescaled to length 0.37 when longer, keeping its direction.
	if(windVSpeed.magnitude > 0.37f){
		windVSpeed *= (0.37f/windVSpeed.magnitude);
	}
	timePassed +=Time.fixedDeltaTime;
}

/// <summary>
/// Wind strength shown to the player and used for lift; the 3.7 cap is the same as in FixedUpdate.
/// </summary>
public float getWindSpeed(float p_vector2_X,float p_vector2_Y){
	float norm = (Mathf.Abs(p_vector2_X) + Mathf.Abs(p_vector2_Y)) * 10f;//get 2 vectors and return windspeed
	if(norm > 3.7f){
		norm = 3.7f;
	}
	return norm;
}
/// <summary>
/// Angle from +Y toward +X in degrees: (0,1) gives 0, (1,0) gives 90 and (0,-1) gives 180; negative
/// X adds 360, so (-1,0) gives 270.
/// </summary>
public float AngleV2(float p_vector2_X,float p_vector2_Y){
	if(p_vector2_X < 0){
		return 360f - (Mathf.Atan2(p_vector2_X,p_vector2_Y) * (180f/Mathf.PI)) * -1f;
	} else {
		return Mathf.Atan2(p_vector2_X,p_vector2_Y) * (180f / Mathf.PI);
	}
}
void OnCollisionEnter(Collision collision){
	// The first touch of the landing slope ends the flight; without the two-finger landing first,
	// it counts as a fall and the ragdoll takes over.
	if(collision.gameObject.tag == "bula"){
		if(!playerLanded){
            if (!flyEnded){
                isDead = true;
                anim.enabled = false;
                rag();
                flyEnded = true;
                landingType = 2;
				jumperAS2.PlayOneShot(fallClip);
			} else {
				jumperAS2.PlayOneShot(landClip);
			}
			jumperAS1.Play();
			RaycastHit hit;
            // A last raycast within 10 m adds the final stretch to distance before points are set
            // to half of it.
            if (Physics.Raycast(skisEnd.position, -Vector3.up, out hit, 10f))
            {
                if (hit.transform.tag == "bula")
                {
                    if (!firstRayHit)
                    {
                        lastTouch = hit.point;
                        firstRayHit = true;
                    }
                    distance += (lastTouch - hit.point).magnitude;
                }
            }
			float points = distance * 0.5f;
			playerJumped = true;
			playerLanded = true;
            if (rg){
                rg.angularDrag = 1f;
				rg.mass = 500f;
            }
			// Heavier mass and angular drag make the landed body hard to spin; jumpTime becomes
			// the flight duration.
			jumpTime = Time.time - jumpTime;
			delay = 0f;
			// Multiplayer games report through multiScores, others through scores; both run as
			// coroutines on results.
			if (server._this && server._this.bMultiGame){
				StartCoroutine(rs.multiScores(true, points, landingType));
			} else {
				StartCoroutine(rs.scores(true, points, landingType));
			}
			// Experience is 10 + (20 - 10*landingType), plus 20 at or past the K point: a clean
			// landing past K gives 50, a fall gives 10.
			iexp.exp = (10 + (20-(landingType*10)) + (points>=rs.kPoint?20:0));
			iexp.gameObject.SetActive(true);
			Helpers.saveExp(iexp.exp);
			if(tutorial){
				if (tutBox){
					tutBox.SetActive(false);
				}
				Time.timeScale = 1f;
			}
        }
    } else if (collision.gameObject.tag == "slide"){
		// Hitting the inrun 0.35 s or more after takeoff is a fall with zero points.
		if(!playerLanded){//jeżli doleciał do zjazdu
			if(playerJumped && delay > 0.35f){
				isDead = true;
                anim.enabled = false;
                rag();
                flyEnded = true;
                landingType = 2;
				float points = 0f;
				playerJumped = true;
				playerLanded = true;
				jumperAS2.PlayOneShot(fallClip);
				jumperAS1.Play();
				if (rg){
					rg.angularDrag = 1f;
					rg.mass = 500f;
				}
				jumpTime = Time.time - jumpTime;
				delay = 0f;
				if (server._this && server._this.bMultiGame){
					StartCoroutine(rs.multiScores(true, points, landingType));
				} else {
					StartCoroutine(rs.scores(true, points, landingType));
				}
				iexp.exp = (10 + (20-(landingType*10)) + (points>=rs.kPoint?20:0));
				iexp.gameObject.SetActive(true);
				Helpers.saveExp(iexp.exp);
				if(tutorial){
					if (tutBox){
						tutBox.SetActive(false);
					}
					Time.timeScale = 1f;
				}
			}
		}
	}
}

/// <summary>
/// Enter fires once, so a contact with the inrun that began before 0.35 s is caught here once delay
/// passes it.
/// </summary>
void OnCollisionStay(Collision collision){
	if(collision.gameObject.tag == "slide"){
		if(!playerLanded){//jeżli doleciał do zjazdu
			if(playerJumped && delay > 0.35f){
				isDead = true;
                anim.enabled = false;
                rag();
                flyEnded = true;
                landingType = 2;
				float points = 0f;
				playerJumped = true;
				playerLanded = true;
				jumperAS2.PlayOneShot(fallClip);
				jumperAS1.Play();
				if (rg){
					rg.angularDrag = 1f;
					rg.mass = 500f;
				}
				jumpTime = Time.time - jumpTime;
				delay = 0f;
				if (server._this && server._this.bMultiGame){
					StartCoroutine(rs.multiScores(true, points, landingType));
				} else {
					StartCoroutine(rs.scores(true, points, landingType));
				}
				iexp.exp = (10 + (20-(landingType*10)) + (points>=rs.kPoint?20:0));
				iexp.gameObject.SetActive(true);
				Helpers.saveExp(iexp.exp);
				if(tutorial){
					if (tutBox){
						tutBox.SetActive(false);
					}
					Time.timeScale = 1f;
				}
			}
		}
	}
}

/// <summary>
/// Sets the wind for the next jump; multiplayer uses the server's wind plus up to ±0.05 jitter, so
/// all players get about the same.
/// </summary>
public static void wind(){
	if(server._this && server._this.bMultiGame){
		tempWindX = server._this.windX + Random.Range(-0.05f,0.05f); tempWindY = server._this.windY + Random.Range(-0.05f,0.05f);
		tempWindX = Mathf.Sign(tempWindX) * tempWindX * tempWindX; tempWindY = Mathf.Sign(tempWindY) * tempWindY * tempWindY;
	} else {
		// One time in five, a tamer X and a positive Y from 0.2 to 0.5 are drawn; otherwise both
		// are ±0.5.
		if(Random.Range(0f,1f) > 0.8f){
			tempWindX = Random.Range(-0.3f,0.3f); tempWindY = Random.Range(0.2f,0.5f);
		} else {
			tempWindX = Random.Range(-0.5f,0.5f); tempWindY = Random.Range(-0.5f,0.5f);
		}
		// Signed squaring keeps each component within ±0.25: 0.5 becomes 0.25.
		tempWindX = Mathf.Sign(tempWindX) * tempWindX * tempWindX; tempWindY = Mathf.Sign(tempWindY) * tempWindY * tempWindY;
	}
	windVSpeed = new Vector3(tempWindX,tempWindY,0f);
	// npcWind follows vertical wind: tempWindY 0 gives t 0.6 and npcWind 0.992.
	npcWind = Mathf.Lerp(0.95f,1.02f,tempWindY + 0.6f);
}
        
/// <summary>
/// Turns the animated rig into a ragdoll; it is called after the Animator is disabled and carries
/// the current velocity into each new limb body.
/// </summary>
public void rag()
{
    Rigidbody body = this.GetComponent<Rigidbody>();
	Vector3 speed = body.velocity;
    // The root body stops rotating; the hips hang from it by a joint that allows full twist.
    body.freezeRotation = true;

    // Hips get a rigidbody and the other limbs join it. Spine, head, forearm and shin colliders
    // get no rigidbody, so they move with the nearest parent body.
    Rigidbody hipsBody = hips.AddComponent<Rigidbody>();
    hipsBody.mass = 13.125f;
	hipsBody.velocity = speed;
    hips.GetComponent<BoxCollider>().enabled = true;
    CharacterJoint joint = hips.AddComponent<CharacterJoint>();
    joint.connectedBody = body;
    joint.lowTwistLimit = limitMinus180;
    joint.highTwistLimit = limit180;
    joint.swing1Limit = limitMinus180;
    joint.swing2Limit = limitMinus180;
    spine.GetComponent<BoxCollider>().enabled = true;
    //head
    head.GetComponent<SphereCollider>().enabled = true;

    // Each limb starts at 0.5 to 1.5 times the body's speed, so the bodies scatter apart.
    Rigidbody lArm_rgd = lArm.AddComponent<Rigidbody>();
    lArm_rgd.mass = 1.25f;
    lArm_rgd.velocity = speed * Random.Range(0.5f, 1.5f);
    lArm.GetComponent<CapsuleCollider>().enabled = true;
    joint = lArm.AddComponent<CharacterJoint>();
	joint.connectedBody = hipsBody;
	joint.axis = zVec;
    joint.lowTwistLimit = limit0;
    joint.highTwistLimit = limit70;
    joint.swing1Limit = limitMinus30;
    joint.swing2Limit = limit70;
	joint.twistLimitSpring = armSpring;
	joint.enableCollision = true;
    lForearm.GetComponent<CapsuleCollider>().enabled = true;

    Rigidbody rArm_rgd = rArm.AddComponent<Rigidbody>();
    rArm_rgd.mass = 1.25f;
    rArm_rgd.velocity = speed * Random.Range(0.5f, 1.5f);
    rArm.GetComponent<CapsuleCollider>().enabled = true;
    joint = rArm.AddComponent<CharacterJoint>();
	joint.connectedBody = hipsBody;
	joint.axis = -zVec;
    joint.lowTwistLimit = limit0;
    joint.highTwistLimit = limit70;
    joint.swing1Limit = limitMinus30;
    joint.swing2Limit = limit70;
	joint.twistLimitSpring = armSpring;
	joint.enableCollision = true;
    rForearm.GetComponent<CapsuleCollider>().enabled = true;

    // Thighs get a stiff twist spring to keep the legs from flailing.
    Rigidbody lThigh_rgd = lThigh.AddComponent<Rigidbody>();
    lThigh_rgd.mass = 3.875f; //thighs
	lThigh_rgd.velocity = speed * Random.Range(0.5f, 1.5f);
    lThigh.GetComponent<CapsuleCollider>().enabled = true;
    joint = lThigh.AddComponent<CharacterJoint>();
    joint.connectedBody = hipsBody;
    joint.lowTwistLimit = limitMinus90;
    joint.highTwistLimit = limit70;
    joint.twistLimitSpring = thighSpring;
    joint.swing1Limit = limit30;
    joint.swing2Limit = limit30;
    lShin.GetComponent<CapsuleCollider>().enabled = true;

    Rigidbody rThigh_rgd = rThigh.AddComponent<Rigidbody>();
    rThigh_rgd.mass = 3.875f; //thighs
	rThigh_rgd.velocity = speed * Random.Range(0.5f, 1.5f);
    rThigh.GetComponent<CapsuleCollider>().enabled = true;
    joint = rThigh.AddComponent<CharacterJoint>();
    joint.connectedBody = hipsBody;
    joint.lowTwistLimit = limitMinus90;
    joint.highTwistLimit = limit70;
    joint.twistLimitSpring = thighSpring;
    joint.swing1Limit = limit30;
    joint.swing2Limit = limit30;
    rShin.GetComponent<CapsuleCollider>().enabled = true;
	
    // Skis are detached from the feet and given their own bodies so they fly off on their own.
    skiOne.parent = null;
    skiTwo.parent = null;
    Rigidbody skiOneRB = skiOne.gameObject.AddComponent<Rigidbody>();
    Rigidbody skiTwoRB = skiTwo.gameObject.AddComponent<Rigidbody>();
    skiOneRB.velocity = speed * Random.Range(0.5f, 1.5f);
    skiTwoRB.velocity = speed * Random.Range(0.5f, 1.5f);
}

/// <summary>
/// Puts the chosen helmet, suit and skis on the jumper by loading textures from Resources by
/// number.
/// </summary>
public void changeVis(int kask,int komb,int narty,int place = 1){
	Renderer cialo = GameObject.Find("cialo").GetComponent<Renderer>();
	Renderer kaskR = GameObject.Find("kask").GetComponent<Renderer>();
	Renderer skiLR = GameObject.Find("Left Ski").GetComponent<Renderer>();
	Renderer skiRR = GameObject.Find("Right Ski").GetComponent<Renderer>();
	
	// Suit and helmet numbers are padded to two digits, so suit 7 loads "komb07".
	Texture2D kombTex = Resources.Load("Textures/komb"+(komb<10?"0":"")+komb.ToString()) as Texture2D;
	Texture2D koszTex;
	// Suits above 20 have their own pants texture; otherwise it is chosen by place.
	if(komb>20){
		koszTex = Resources.Load("Textures/kosz"+komb) as Texture2D;
	} else {
		koszTex = Resources.Load("Textures/kosz"+place) as Texture2D;
	}
	Texture2D kaskTex = Resources.Load("Textures/kask"+(kask<10?"0":"")+kask.ToString()) as Texture2D;
	// Ski textures hold eight designs per page: narty 3 gives page 1 ("nart01") and an offset of
	// 0.25.
	int page = Mathf.CeilToInt(narty/8f);
	Vector2 offset = new Vector2((narty-1)*0.125f,0f);
	Texture2D nartTex = Resources.Load("Textures/nart"+(page<10?"0":"")+page.ToString()) as Texture2D;
	
	cialo.materials[1].SetTexture("_MainTex",kombTex);//koszulka
	cialo.materials[0].SetTexture("_MainTex",koszTex);//spodenki
	kaskR.materials[0].SetTexture("_MainTex",kaskTex);
	skiLR.materials[0].SetTexture("_MainTex",nartTex);
	skiRR.materials[0].SetTexture("_MainTex",nartTex);
	skiLR.materials[0].SetTextureOffset("_MainTex",offset);
	skiRR.materials[0].SetTextureOffset("_MainTex",offset);
}
}
