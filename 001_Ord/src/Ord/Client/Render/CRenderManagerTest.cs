/*
 * Inspector test hook. Ticking CreateEnemySkillRange makes the next Update clear the flag and ask
 * the render manager for an enemy skill range mesh built from the chosen unit, shape, two
 * parameters and offset.
 */
using UnityEngine;
using Ord.Common.Enum;

namespace Ord.Client.Render
{
	public class CRenderManagerTest : MonoBehaviour {

        public bool CreateEnemySkillRange = false;


        public int m_UnitNo = 0;
	    public eSHAPE m_Shape;
	    public float Param1 = 0;
	    public float Param2 = 0;
	    public Vector3 OffVector = Vector3.zero;

		// Use this for initialization
		void Start () 
		{
			
		}
		
		// Update is called once per frame
		void Update () {
	        if(CreateEnemySkillRange)
	        {
	            // The flag is cleared first, so only one mesh is created per tick.
	            CreateEnemySkillRange = false;
	            CRenderManager.FieldObject.CreateEnemySkillRangeMesh(m_UnitNo, m_Shape, Param1, Param2, OffVector);
	        }
		}
		
	}
	
}
