/// <summary>
/// Plain data for a neighbor: names, pronoun and assets, lock state, overall and per-color flower
/// requirements for colors A to C, per-color damage ranges with a divisor and meter divider, cloud
/// count and strength ranges, three spawn chances, a space count, rewards, reset cost, preset
/// clouds and three conversations. It has no behavior of its own.
/// </summary>
public class Neighbor  {
	public string key;



	public bool locked;
	public string name;
    public string shortName;
    public string pronoun;
	public string prefab; 
	public string background;   
	public int requiredNumberOfFlowers;
	
	public Flower.Color colorA;
	public Flower.Color colorB;
	public Flower.Color colorC;
	public int colorARequiredNumberOfFlowers;
	public int colorBRequiredNumberOfFlowers;
	public int colorCRequiredNumberOfFlowers;

	public float meterDividerPercentage;
	public float colorAMinDamage;
	public float colorBMinDamage;
	public float colorCMinDamage;
	public float colorAMaxDamage;
	public float colorBMaxDamage;
	public float colorCMaxDamage;
	public float damageDivisor; 
	public int minClouds;
	public int maxClouds;
	public int minCloudStrength;
	public int maxCloudStrength;
	public float spawnChance1;
	public float spawnChance2;
	public float spawnChance3;
	public int spaces;

	public GameVariableID reward;
	public int coinReward;
	public int subsequentCoinReward;
	public int resetCost;

	public PresetCloudSpawn[] presetClouds;

	public Conversation conversation;
	public Conversation failConversation;
	public Conversation winConversation;
}
