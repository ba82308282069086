using UnityEngine;

/// <summary>
/// High level class for handling chosen elements painting
/// they will die as soon as someone tells them to
/// </summary>
public class IngameChosenElement : MonoBehaviour
{
	#region  DECLARATION

	private const float TIME_TO_KEEP_ALIVE = 1.5f;
	
	//
	// Variables portion
	//
	private bool m_IsStillChosen;	//Lets us know if the element is still locked visually
	private float m_UnchosenTime;	//How long we've been unchosen
	private bool m_IsInSwappingMode;	// Determines if we are in the middle of moving...

	#endregion

	#region Init
	// Use this for initialization
	void Start( )
	{
		//Initialize our variables
		m_IsStillChosen = true;
		m_IsInSwappingMode = false;
	}
	#endregion

	#region Update
	// Update is called once per frame
	void Update( )
	{
		//Check if the element is still chosen or not
		if( m_IsStillChosen == false )
		{
			//Check if our wait to delete us has exceeded timeout
			if( Time.time - m_UnchosenTime > TIME_TO_KEEP_ALIVE )
			{
				//Die
				UnityEngine.Object.Destroy( this.gameObject );				
			}
		}
	}

	#endregion

	#region Pubilc functions
	//
    // Lets us know the element is unchosen, and that we've visually unchosen the element...
	//
	public void Unchosen( )
	{
		// Sets all particle systems in our object to false, to stop building new stuff
        for (int i = 0; i < gameObject.transform.GetChildCount(); i++)
		{
            // Only children with these exact names stop emitting. Any already emitted particles
            // keep playing during the keep-alive delay.
            if (gameObject.transform.GetChild(i).name == "Ingame_Element_Chosen_Particles_Blue" ||
                    gameObject.transform.GetChild(i).name == "Ingame_Element_Chosen_Particles_Green")
            {
                gameObject.transform.GetChild(i).particleSystem.enableEmission = false;
            }
		}
		
		// The object is destroyed more than TIME_TO_KEEP_ALIVE (1.5 s) after this call.
		m_IsStillChosen = false;
		m_UnchosenTime = Time.time;
	}

	#endregion
}
