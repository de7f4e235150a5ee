/*
 * Moves one confetti piece. Start picks a fall speed, one of four colours and a sideways drift.
 * Update moves the piece by unscaled time, so it still falls when Time.timeScale is zero, and
 * destroys it once its local y is below the _maxY set by the spawner.
 */
using UnityEngine;

public class ZGRankParticleUpdate : MonoBehaviour
{

	public float _downSpd;
	public float _dirSpd;
	public float _dir;
	public float _dirChangeTime;

	public float _maxY;

	Transform _thisTRS;
	public UISprite _sprite;

	Color[] _colors = new Color[4];



	// Use this for initialization
	void Start ()
	{
		_downSpd = Random.Range(0.1f,1f);
		_thisTRS = transform;

		_colors[0] = Color.red;
		_colors[1] = Color.blue;
		_colors[2] = Color.yellow;
		_colors[3] = Color.white;

		_sprite.color = _colors[Random.Range(0,_colors.Length)];

		// The first drift lies between -1 and 2, so it leans right; later changes use -3 to 4.
		_dir = Random.Range(-1f,2f);
		_dirSpd = Random.Range(0.1f,0.2f);
		_dirChangeTime = Random.Range(2f,5f);

	}
	
	// Update is called once per frame
	void Update ()
	{
		//아래로 떨어진다.

		Vector3 move = Vector3.down * Time.unscaledDeltaTime * _downSpd;

		move.x = _dir * _dirSpd * Time.unscaledDeltaTime;

		_thisTRS.Translate(move);

		if(_thisTRS.localPosition.y < _maxY)
		{
			Destroy(this.gameObject);
		}

		_dirChangeTime -= Time.unscaledDeltaTime;

		// Every 2 to 5 seconds the drift and its speed are picked again.
		if(_dirChangeTime < 0)
		{
			_dir = Random.Range(-3f,4f);
			_dirSpd = Random.Range(0.1f,0.2f);
			_dirChangeTime = Random.Range(2f,5f);
		}
	}
}
