/// <summary>
/// Sound effect ids; Default is 0, and the four star sounds are consecutive.
/// </summary>
public enum Sound 
{	
	Default,
	
	Button,
	Proximity,
	
	Star1,
	Star2,
	Star3,
	Star4,
	
	Fail,
	Highscore,
	
	Unlock,
	
	EngineStart,
	EngineStop,
	
	Bong,
	Lowscore,
	
	MineExplode
}
