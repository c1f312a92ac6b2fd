/*
 * Runs a parachuting sequence. Start builds a pool of cloud sprites from the atlas, each with a
 * random frame, size and position. Update finds the player once, marks it bound and parachuting,
 * and rescatters the clouds. Every frame it scrolls each cloud upward and sends it back below the
 * screen once it passes y 500. After a countdown the enemy generator is stopped, and once no
 * enemies remain the level exit is moved onto the player.
 */
using UnityEngine;

public class ParachuteController : MonoBehaviour {

	private PlayerSpriteCharController m_Player;
	public OTSprite Foreground;
	public EnemyGenerator generator;
	public OTSpriteAtlasCocos2D CloudContainer;
	public int CloudFrameIndex = 0;
	public int NumClouds;
	private Material m_CloudMaterial;


	private OTSprite[] Clouds;

	/// <summary>
	/// Seconds of parachuting before spawning stops, counted down by frame time in Update.
	/// </summary>
	private float TimeToFinish = 100f;

	/// <summary>
	/// Number of early frames in which cloud meshes are marked dirty, so the shared material set in
	/// Update is applied.
	/// </summary>
	private int dUpdates = 10;

	// Use this for initialization
	void Start() {
		OT.RuntimeCreationMode();
		Clouds = new OTSprite[NumClouds];
		for(int i=0; i<NumClouds; i++)
		{
			Clouds[i] = AVUtility.ConstructSprite(CloudContainer, UnityEngine.Random.Range(1, 4));
			// The int Range has an exclusive upper bound, so the frame is 1 to 3. Each frame gets
			// its own size and depth, and larger clouds get lower depth values.
			switch(Clouds[i].frameIndex)
			{
			case 1:
				Clouds[i].size = new Vector2(133,36);
				Clouds[i].depth = 100;
				break;
			case 2:
				Clouds[i].size = new Vector2(182,49);
				Clouds[i].depth = 90;
				break;
			case 3:
				Clouds[i].size = new Vector2(338,91);
				Clouds[i].depth = 80;
				break;
			}
			Clouds[i].transform.position = new Vector3(UnityEngine.Random.Range(0,960),UnityEngine.Random.Range(-270,-730),80+Clouds[i].frameIndex);
		}
		// A single material is shared by every cloud and uses the atlas texture.
		m_CloudMaterial = new Material(Shader.Find("Mobile/Particles/Alpha Blended"));
		m_CloudMaterial.SetTexture("_MainTex", CloudContainer.texture);
	}
	
	// Update is called once per frame
	void Update() {
		if(dUpdates > 0)
		{
			dUpdates--;
		}
		if(m_Player == null)
		{
			m_Player = FindObjectOfType(typeof(PlayerSpriteCharController)) as PlayerSpriteCharController;
			// This runs only on the first frame the player is found, because m_Player stays set
			// afterwards.
			if(m_Player != null)
			{
				m_Player.IsBound = true;
				m_Player.IsParachuting = true;
				for(int i=0; i<NumClouds; i++)
				{
					Clouds[i].frameIndex = UnityEngine.Random.Range(1, 4);
					switch(Clouds[i].frameIndex)
					{
					case 1:
						Clouds[i].size = new Vector2(133,36);
						Clouds[i].depth = 100;
						break;
					case 2:
						Clouds[i].size = new Vector2(182,49);
						Clouds[i].depth = 90;
						break;
					case 3:
						Clouds[i].size = new Vector2(338,91);
						Clouds[i].depth = 80;
						break;
					}
					Clouds[i].transform.position = new Vector3(UnityEngine.Random.Range(-50,1000),UnityEngine.Random.Range(-730,480),80+Clouds[i].frameIndex);
				}
			}
		}
		foreach(OTSprite cloud in Clouds)
		{
			cloud.material = m_CloudMaterial;
			if(dUpdates > 0)
			{
				cloud.meshDirty = true;
			}
			// Rise speed scales with the x scale: a scale of 260 gives 200 units per second, and
			// 130 gives 100.
			cloud.transform.position = cloud.transform.position + new Vector3(0, (Time.deltaTime* (cloud.transform.localScale.x / 260.0f))*200, 0);
			if(cloud.transform.position.y > 500)
			{
				cloud.frameIndex = UnityEngine.Random.Range(1, 4);
				cloud.transform.position = new Vector3(UnityEngine.Random.Range(-50,1000),UnityEngine.Random.Range(-270,-730),80+cloud.frameIndex);
				switch(cloud.frameIndex)
				{
				case 1:
					cloud.size = new Vector2(133,36);
					cloud.depth = 100;
					break;
				case 2:
					cloud.size = new Vector2(182,49);
					cloud.depth = 90;
					break;
				case 3:
					cloud.size = new Vector2(338,91);
					cloud.depth = 80;
					break;
				}
			}
		}
		if(TimeToFinish > 0)
		{
			TimeToFinish -= Time.deltaTime;
		}
		if(TimeToFinish <= 0)
		{
			generator.Spawning = false;
			// The exit is looked up and placed on the player each frame while this holds.
			if(generator.ActiveEnemies <=0 && m_Player != null)
			{
				LevelExitScript exit = FindObjectOfType(typeof(LevelExitScript)) as LevelExitScript;
				exit.transform.position = m_Player.transform.position;
			}
		}
		// The foreground rises 2 units per second until it is above -50.
		if(Foreground.transform.position.y <= -50)
		{
			Foreground.transform.position = Foreground.transform.position + new Vector3(0, 2*Time.deltaTime, 0);
		}
	}
}
