using Ord.Client.Menu;
using Ord.Client.Render;
using Ord.Client.Render.UI;
using Ord.Client.Render.UI.SharePanel;
using System;
using UnityEngine;

namespace Ord.Common
{
	public class CTwitterPost : MonoBehaviour
	{
		enum TwitterScene
		{
			BATTLE_RESULT,	// バトルリザルトのあと
			ENERGY_TANK,	// 燃料売り切れのとき
			NONE,
		}
		
		TwitterScene eScene = TwitterScene.NONE;
		string m_sTweetText = string.Empty;

		System.Action CallBackGetReward;
	        
		static CTwitterPost s_cTwitter;

		public static CTwitterPost Instance
		{
			get
			{
				return s_cTwitter;
			}
		}

		void Awake()
		{
			s_cTwitter = this.gameObject.GetComponent<CTwitterPost>();
		}
		
		public void Update()
		{
			if(this.bWaitTwitterReward // リワードを、受け取ろうとしているとき
				&& !CCLConnect.Instance.IsOnline2 // サーバーとの通信終わったの0

				&& !CCLConnect.Instance.IsOnline) // サーバーとの通信終わったの1
			{
				this.OnGetTwitterReward();
				this.bWaitTwitterReward = false;
			}
		}
		
		
		// Use this for initialization
		void Start() 
		{
		}
		
		public void CreateTweetButton( string text )
		{
			m_sTweetText = text;

			switch(eScene)
			{
			case TwitterScene.BATTLE_RESULT:
                CUISNS.Instance.CreateTwitterIcon( OnClickTweetButton );
				break;
			case TwitterScene.ENERGY_TANK:
                CUISNS.Instance.CreateTwitterIcon_EnergyTank( OnClickTweetButton_Tank );
				break;
			}
			bWaitTwitterReward = false;
		}

		bool isFirst()
		{
			CLocalSaveData.Load(CLocalSaveData.eDATATYPE.SNS);
			if(CLocalSaveData.m_SaveData.SNS.ViewedTwitterRewardWindow != 1) // 過去に、表示したか
			{
				CLocalSaveData.m_SaveData.SNS.ViewedTwitterRewardWindow = 1;
				CLocalSaveData.Save(CLocalSaveData.eDATATYPE.SNS);
				return true;
			}
			CLocalSaveData.Save(CLocalSaveData.eDATATYPE.SNS);
			return false;
		}

		void OnClickTweetButton()
		{
			CCLConnect.Instance.ExitGameRoom();
			if(isFirst())
			{
                CUISNS.Instance.OpenRewardWindow( TryTweet );
			}
			else
			{
				this.TryTweet();
			}
		}

		void OnClickTweetButton_Tank()
		{
			this.TryTweet();
		}


		bool bWaitTwitterReward = false;
		
		// ツイートCallback
		void OnGetTwitterReward()
		{
			this.bWaitTwitterReward = false;
	#if UNITY_IPHONE
	#else
			if(this.CallBackGetReward != null)
			{
				this.CallBackGetReward();
				this.CallBackGetReward = null;
			}
	#endif
	        
			SimplePost( m_sTweetText );
			
	        m_sTweetText = string.Empty;
	        
			if(this.eScene == TwitterScene.ENERGY_TANK)
			{
			}
		}

		void TryTweet()
		{	
			this.bWaitTwitterReward = true;
	        CUISNS.Instance.SetEnableTweetButton( false );
			
	#if UNITY_IPHONE
			
	#else
			if(!CCLConnect.Instance.IsOnline2)
			{
				CCLConnect.Instance.RequestTwitterReward();
			}
	#endif
		}
	        
		public void OnEnergyTankEmpty( System.Action CallBack )
		{
			this.CallBackGetReward = CallBack;
			
			this.eScene = TwitterScene.ENERGY_TANK;
			
			string tweetText = "えなじーたんくてすと";
			
	        this.CreateTweetButton( tweetText );
		}
		public void OnBattleResult( int resultRank, int battlePoint )
		{
			this.CallBackGetReward = null;

			this.eScene = TwitterScene.BATTLE_RESULT;
			
			
			string tweetText = string.Empty;
			tweetText = TextManager.Instance.GetText( eTEXT.TWITTER_TEXT, 2 );
			
			tweetText = tweetText.Replace( "{0}", resultRank.ToString() );
			tweetText = tweetText.Replace( "{1}", battlePoint.ToString() );
				
			this.CreateTweetButton( tweetText );
		}
	    
		static public void SimplePost( string text )
		{
			string url = text;
			
			string format = "https://twitter.com/intent/tweet?&text={0}";
			string strTweetURL = string.Format(format, WWW.EscapeURL(url));
			
			//URLを開く
			Application.OpenURL(strTweetURL);
		}
	}
    
}
