/*
 * Shows at most one of the three child effects R, SR and L for a rarity number, finding the
 * children on first call and hiding all three before each choice.
 */
using UnityEngine;

public class CRarityEffect : MonoBehaviour {

	GameObject m_gRare;
	GameObject m_gSuperRare;
	GameObject m_gLegend;

	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void SetRarity(int rarity)
	{
		if( m_gRare == null )
		{
			m_gRare = transform.FindChild( "R" ).gameObject;
		}

		if( m_gSuperRare == null )
		{
			m_gSuperRare = transform.FindChild( "SR" ).gameObject;
		}

		if( m_gLegend == null )
		{
			m_gLegend = transform.FindChild( "L" ).gameObject;
		}

		m_gRare.SetActive( false );
		m_gSuperRare.SetActive( false );
		m_gLegend.SetActive( false );

		// Rarity 3 shows R, 4 shows SR and 5 shows L; any other value, such as 2, leaves all three
		// hidden.
		switch( rarity )
		{
		case 3:
			m_gRare.SetActive( true );
			break;
		
		case 4:
			m_gSuperRare.SetActive( true );
			break;
		case 5:
			m_gLegend.SetActive( true );
			break;
		default:
			break;
		}
	}
}
