/*
 * Shows or hides a unit's aura effect on a child named Effect, taking the unit from the parent
 * UITexture's texture name or from the player's profile. Enabling the object raises a wait flag
 * according to the profile and training flags. Update then retries each frame until it has what it
 * needs, calls Open and clears the flag. m_bChecked records a finished check so that, with
 * m_bCheckOnce set, later enables skip the work until ResetFlag.
 */
using UnityEngine;
using Ord.Common;
using Ord.Client.Menu;
using Ord.Client.PlayerData;


namespace Ord.Client.Render
{
	public class CUnitAura : MonoBehaviour
	{
		//どこかの画面で表示させると、フラグがたつ
		//	そのフラグが浸っていたら、作動する
		public bool m_bMyProfile = false;
		public bool m_bReferTraining = false;

		bool m_bWaitAuraReflesh = false;
		public bool m_bCheckOnce = false;
		public int Depth = 50;

		public void ResetFlag(){
			m_bChecked = false;
		}

		bool m_bChecked = false;

		public void Open(bool bView , int unitID=-1){

			//ID で表示切替
			if(!bView){
				Close();
				return;
			}

			// An ID of -1 shows nothing yet; it only sets the wait flag, so the next Update
			// resolves the unit.
			if(unitID==-1){	
				m_bWaitAuraReflesh = true;
			}else{
				CUIEffectAssetBundle eff  = transform.FindChild("Effect").GetComponent<CUIEffectAssetBundle>();
				if(eff!=null){
					//Unit_master から　読み込む　_S
					MUnitListMasterData unit ;
					MUnitListMaster.Instance.TryGetMasterData(unitID,out unit);
					if(unit!=null){
						//アーセット名
						string nameAsset = unit.Card_effect+"_S";

						eff.SetEffect( nameAsset ,false , Depth);
					}
				}
			}
		}

		public void Close(){
			CUIEffectAssetBundle eff  = transform.FindChild("Effect").GetComponent<CUIEffectAssetBundle>();
			if(eff!=null){
				eff.HideEffect();
			}
		}

		void OnEnable(){
			OnEnableAction();
		}

        public void OnEnableAction()
		{
            // すでにアウラ状態の場合は処理を行わない
            if (m_bCheckOnce && m_bChecked)
            {
                return;
            }

            if (m_bMyProfile) { 
                m_bWaitAuraReflesh  = true; //ほかの処理待ち
            }

            if (m_bReferTraining)
            {
                // Training mode overrides profile mode by clearing m_bMyProfile.
                m_bMyProfile= false;
                m_bWaitAuraReflesh = true; //ほかの処理待ち
            }
		}
		
		// Update is called once per frame
		void Update()
		{
			if (m_bWaitAuraReflesh){

                if(m_bReferTraining == true)
                {
                    //画像名を戻して ユニットIDをする

                    if(transform.parent.GetComponent<UITexture>().mainTexture == null)
                    {
                        // Returning with the wait flag still set makes Update retry every frame
                        // until a texture is assigned.
                        CLogMan.Log<string>("NoTexture");
                        return;
                    }

                    int unitID = GetUnitIDfromCardName( transform.parent.GetComponent<UITexture>().mainTexture.name );
                    
                    // A result of 0 means no master entry matched the texture name; the flag stays
                    // set, so the lookup repeats next frame.
                    if( unitID == 0 ){
                        return;
                    }
                    
                    CCollectionMission.ReflectServerData_UnitTraining();
                    // A unit with no training mission group counts as finished: the check is
                    // marked done and no aura is shown.
                    if (CUnitTrainingData.Instance.GetUnitMissionGroup(unitID) == null)
                    {
                        m_bWaitAuraReflesh = false;
                        m_bChecked = true;
                        return;
                    }

                    //達成状態なら見せる
                    if (CUnitTrainingData.Instance.GetUnitMissionGroup(unitID).bCompleted)
                    {
                        Open(true, unitID);

                    }
                    else
                    {
                        Open(false, -1);
                    }

                    m_bChecked = true;
                    m_bWaitAuraReflesh = false;
                    return;
                }

				if(!m_bMyProfile){
					if(transform.parent.GetComponent<UITexture>().mainTexture == null)
					{
						CLogMan.Log<string>("NoTexture");
						return;
					}
					CLogMan.Log<Texture>(transform.parent.GetComponent<UITexture>().mainTexture);
					int unitID = GetUnitIDfromCardName( transform.parent.GetComponent<UITexture>().mainTexture.name );

					CLogMan.Log<string>(unitID.ToString());
					Open(true , unitID);

					m_bWaitAuraReflesh = false;
					return;
				
				}

				// Profile mode builds a profile from the player's own packet; Aura decides whether
				// to show, and FaceIcon supplies the unit ID.
				if(m_bMyProfile){
					//プロフィール画面の自分のデータを参照する
					CProfileDetail temp;
					temp = new CProfileDetail();
					temp.SetPacket(CCLConnect.Listener.PlayerData);
					if(temp!=null)
					{
						Open(temp.Aura,temp.FaceIcon);
						m_bWaitAuraReflesh = false;
					}

				}
				
			}
		}

		/// <summary>
		/// Scans every master ID and returns the first one whose Id_card equals the texture name; 0
		/// signals no match.
		/// </summary>
		int GetUnitIDfromCardName(string name){
			foreach( int key in MUnitListMaster.Instance.GetIDs())
			{
                MUnitListMasterData csMaster;
				MUnitListMaster.Instance.TryGetMasterData(key,out csMaster);
				if( csMaster.Id_card == name )
				{
					return key;
				}
			}
			return 0;
		}

	}
}
