/*
 * Spawns falling confetti over a panel. Every 1 to 3.5 seconds of unscaled time it clones the
 * sprite template 10 to 19 times, since the int Random.Range excludes 20. Each piece is placed 5
 * units above the top edge at a random x and is told to destroy itself 10 units below the bottom.
 */
using UnityEngine;

public class ZGRankParticle : MonoBehaviour
{
	public Transform _uiSprite;
	public UIPanel _panel;

	Transform _thisTRS;
	
	float _randomTime = 0;

	float _halfX;
	float _halfY;

	void Awake()
	{
		_thisTRS = transform; // caching
	}
	void Start()
	{
		// Half sizes are read once here, so later panel resizes do not change the spawn area.
		_halfX = _panel.width*0.5f;
		_halfY = _panel.height*0.5f;
	}

	void Update()
	{
		_randomTime -= Time.unscaledDeltaTime;
		
		if(_randomTime < 0)
		{
			_randomTime = Random.Range(1f,3.5f);

			int makeCount = Random.Range(10,20);
			
			for(int i =0; i < makeCount; i++)
				Make();
		}
	}

	void Make()
	{
		Transform particle = GameObject.Instantiate(_uiSprite);
		
		if(particle != null)
		{
			particle.parent = _thisTRS;

			Vector3 pos = Vector3.zero;

			pos.x = Random.Range(-_halfX,_halfX);
			pos.y = _halfY + 5;

			particle.localScale = Vector3.one;
			particle.localPosition = pos;
			
			ZGRankParticleUpdate update = particle.GetComponent<ZGRankParticleUpdate>();
			
			if(update != null)
			{
				update._maxY =  -(_halfY + 10) ;
			}

		}
	}


}
