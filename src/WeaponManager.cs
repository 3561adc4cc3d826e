/*
 * Fires two weapons that pause the rat wave and damage all rats through RatWaveManager. RMP spawns
 * an explosion and shakes the camera. MP3 spawns a player object and starts a timer. Update counts
 * both down. When the shake ends, it restores the camera and reports RMPExplosionComplete after
 * afterEffectDelay. When the MP3 timer ends, it reports MP3Complete. StopAllWeapons ends both
 * without these reports.
 */
using UnityEngine;
using System.Collections;

public class WeaponManager : MonoBehaviour {

	public float shakeDuration = 1f;
	public float shakeAmount = 0.2f;
	public float decreaseFactor = 1f;

	public Transform rmpSpawnPoint;
	public GameObject rmpExplosionEffect;

	public Transform MP3SpawnPoint;
	public GameObject MP3Player;

	public Transform camTransform;

	/// <summary>
	/// Shake time left: above zero while shaking, and below zero for a single frame once the
	/// countdown runs out.
	/// </summary>
	private float _shake = 0f;
	private Vector3 _originalPos;
	private int _rmpWeaponCount = 0;

	private GameLevelManager _gameLevelManager;

	public int RMPDamageFactor = 500;
	public int MP3DamageFactor = 600;

	public float RatDamageDelay = 0.2f;
	public float afterEffectDelay = 4f;
	public float MP3EffectDelay = 6f;
	private float _mp3Duration;
	private GameObject _mp3PlayerGameObject; 
	private GameObject _rmpGameObject;


	private static WeaponManager _instance;
	public static WeaponManager Instance{
		get {
			if( _instance == null ){
				_instance = FindObjectOfType<WeaponManager>();
			}
			return _instance;
		}
	}

	void Awake () {
		// Shake offsets are added to this position. When the shake ends, the camera is put back
		// here.
		_originalPos = camTransform.localPosition;
		_gameLevelManager = GameLevelManager.Instance;
	}

	void Update () {
		if (_shake > 0) {
			// Random offset up to shakeAmount (0.2 by default) from the original position.
			camTransform.localPosition = _originalPos + Random.insideUnitSphere * shakeAmount;
			_shake -= Time.deltaTime * decreaseFactor;
		}else if(_shake != 0){
			_shake = 0f;
			camTransform.localPosition = _originalPos;

			StartCoroutine(RMPComplete());

		}

		if (_mp3Duration > 0) {
			_mp3Duration -= Time.deltaTime;
		}else if(_mp3Duration != 0f){
			_mp3Duration = 0;
			MP3Complete();
		}
	}

	public bool TriggerRMPWeapon(){
		// Firing again during a shake restarts the countdown. With the defaults (1 and 1), the
		// shake lasts about one second.
		_shake = shakeDuration;
		_rmpGameObject = (GameObject) Instantiate (rmpExplosionEffect, rmpSpawnPoint.position, Quaternion.identity);
		if (_rmpGameObject != null) {
			RatWaveManager.Instance.PauseWave();
			RatWaveManager.Instance.DoDamageToAllRats (RMPDamageFactor, DamageType.RMP , RatDamageDelay);
			return true;
		}

		return false;
	}

	public bool TriggerMP3Weapon(){
		_mp3Duration = MP3EffectDelay;
		_mp3PlayerGameObject = (GameObject) Instantiate (MP3Player, MP3SpawnPoint.position, Quaternion.identity);
		if (_mp3PlayerGameObject != null) {
			RatWaveManager.Instance.PauseWave();
			RatWaveManager.Instance.DoDamageToAllRats (MP3DamageFactor, DamageType.MP3 , RatDamageDelay);
			return true;
		}

		return false;
	}

	public void StopAllWeapons(){
		// Relies on the spawned objects carrying RMP and MP3 components.
		if (_rmpGameObject != null) {
			_rmpGameObject.GetComponent<RMP>().StopRMP();
			_rmpGameObject.SetActive(false);
		}

		if (_mp3PlayerGameObject != null) {
			_mp3PlayerGameObject.GetComponent<MP3>().StopMP3();
			_mp3PlayerGameObject.SetActive(false);
		}

		// The shake and the MP3 countdown end here, so Update reports no completion for them; this
		// also cancels an RMPComplete still waiting out afterEffectDelay.
		_shake = 0f;
		camTransform.localPosition = _originalPos;
		_mp3Duration = 0;
		StopAllCoroutines ();
	}

	IEnumerator RMPComplete()
	{
		// With the defaults, the report arrives about 1 + 4 = 5 seconds after the weapon fires.
		yield return new WaitForSeconds (afterEffectDelay);
		
		_gameLevelManager.RMPExplosionComplete ();
	}

	void MP3Complete()
	{
		_gameLevelManager.MP3Complete ();
	}
}
