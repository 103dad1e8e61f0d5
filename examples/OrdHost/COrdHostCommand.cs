// The player's side of the start: reads commands, one a line, and delivers them as Unity and NGUI
// would (touches, clicks, typed text); prints the screen. Frames run only inside "frames", at Unity's
// pace in real time, so that what runs in the background (a download) has its time.
//   frames N            runs N frames
//   tap [PATH]          one touch on the screen's centre, or where the main camera shows the object at
//                       PATH (down, then up in the next frame)
//   click PATH          NGUI's click on the active object at PATH (full path from its root)
//   type PATH | TEXT    TEXT typed into the UIInput at PATH, then submitted
//   drag PATH | PATH    NGUI's drag of the active object at the first PATH, dropped on the one at the second
//   screen              the menu's section, then every active UILabel: PATH | TEXT
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Threading;
using UnityEngine;
using Ord.Client.Menu;

namespace OrdHost
{
	/// <summary>
	/// The command reader of the start.
	/// </summary>
	public static class COrdHostCommand
	{
		/// <summary>
		/// Runs every command of cIn to its end; echoes each and writes what it prints to cOut.
		/// </summary>
		public static void Run( TextReader cIn, TextWriter cOut )
		{
			string sLine;
			while( ( sLine = cIn.ReadLine() ) != null )
			{
				sLine = sLine.Trim();
				if( sLine.Length == 0 )
				{
					continue;
				}
				cOut.WriteLine( "> " + sLine );
				int iSpace = sLine.IndexOf( ' ' );
				string sCommand = ( iSpace < 0 ) ? sLine : sLine.Substring( 0, iSpace );
				string sRest = ( iSpace < 0 ) ? string.Empty : sLine.Substring( iSpace + 1 ).Trim();
				switch( sCommand )
				{
				case "frames":
					int iFrames;
					if( !int.TryParse( sRest, out iFrames ) )
					{
						cOut.WriteLine( "frames: not a number: " + sRest );
						break;
					}
					RunFrames( iFrames );
					break;
				case "tap":
					Tap( sRest, cOut );
					break;
				case "click":
					Click( sRest, cOut );
					break;
				case "type":
					int iBar = sRest.IndexOf( " | " );
					Type( ( iBar < 0 ) ? sRest : sRest.Substring( 0, iBar ), ( iBar < 0 ) ? string.Empty : sRest.Substring( iBar + 3 ), cOut );
					break;
				case "drag":
					int iTo = sRest.IndexOf( " | " );
					if( iTo < 0 )
					{
						cOut.WriteLine( "drag: no target: " + sRest );
						break;
					}
					Drag( sRest.Substring( 0, iTo ), sRest.Substring( iTo + 3 ), cOut );
					break;
				case "screen":
					PrintScreen( cOut );
					break;
				default:
					cOut.WriteLine( "unknown command: " + sCommand );
					break;
				}
			}
		}

		/// <summary>
		/// Runs the frames, each taking the frame loop's time step in real time, as a player's frames do.
		/// </summary>
		public static void RunFrames( int iFrames )
		{
			Stopwatch cClock = Stopwatch.StartNew();
			for( int i = 0; i < iFrames; i++ )
			{
				FrameLoop.Step();
				int iWait = (int)( ( i + 1 ) * FrameLoop.DeltaTime * 1000 - cClock.ElapsedMilliseconds );
				if( iWait > 0 )
				{
					Thread.Sleep( iWait );
				}
			}
		}

		/// <summary>A touch on the screen's centre, or where the main camera shows the active object at sPath.</summary>
		private static void Tap( string sPath, TextWriter cOut )
		{
			Vector3 vPoint = new Vector3( Screen.width / 2, Screen.height / 2, 0 );
			if( sPath.Length > 0 )
			{
				GameObject oObj = FindActive( sPath, cOut );
				if( oObj == null || Camera.main == null )
				{
					return;
				}
				vPoint = Camera.main.WorldToScreenPoint( oObj.transform.position );
			}
			Input.AddTouch( new Vector2( vPoint.x, vPoint.y ) );
		}

		/// <summary>The click NGUI sends when the object is touched (where its camera shows it): its press and release, then OnClick to its scripts (its UIButton runs onClick).</summary>
		private static void Click( string sPath, TextWriter cOut )
		{
			GameObject oObj = FindActive( sPath, cOut );
			if( oObj == null )
			{
				return;
			}
			UICamera.currentCamera = CameraOf( oObj );
			UICamera.lastTouchPosition = UICamera.currentCamera.WorldToScreenPoint( PointOf( oObj ) );
			UICamera.hoveredObject = oObj;
			UICamera.currentTouch = new UICamera.MouseOrTouch { current = oObj, pressed = oObj, last = oObj };
			UICamera.Notify( oObj, "OnPress", true );
			UICamera.Notify( oObj, "OnPress", false );
			UICamera.Notify( oObj, "OnClick", null );
		}

		/// <summary>
		/// The drag NGUI sends when the object is pressed, moved onto the target in steps and released there:
		/// OnPress, OnDragStart and OnDrag to the object (the touch moving between their points on the
		/// screen), then OnDrop to the target, OnDragEnd and the release to the object.
		/// </summary>
		private static void Drag( string sPath, string sTarget, TextWriter cOut )
		{
			GameObject oObj = FindActive( sPath, cOut );
			GameObject oTarget = FindActive( sTarget, cOut );
			if( oObj == null || oTarget == null )
			{
				return;
			}
			Camera cCamera = CameraOf( oObj );
			Vector2 vFrom = cCamera.WorldToScreenPoint( PointOf( oObj ) );
			Vector2 vTo = cCamera.WorldToScreenPoint( PointOf( oTarget ) );
			UICamera.currentCamera = cCamera;
			UICamera.lastTouchPosition = vFrom;
			UICamera.hoveredObject = oObj;
			UICamera.currentTouch = new UICamera.MouseOrTouch { current = oObj, pressed = oObj, last = oObj, dragged = oObj };
			UICamera.Notify( oObj, "OnPress", true );
			UICamera.Notify( oObj, "OnDragStart", null );
			const int STEPS = 10;
			for( int i = 0; i < STEPS; i++ )
			{
				UICamera.lastTouchPosition += ( vTo - vFrom ) * ( 1f / STEPS );
				UICamera.Notify( oObj, "OnDrag", ( vTo - vFrom ) * ( 1f / STEPS ) );
			}
			UICamera.hoveredObject = oTarget;
			UICamera.currentTouch.current = oTarget;
			UICamera.Notify( oTarget, "OnDrop", oObj );
			UICamera.Notify( oObj, "OnDragEnd", null );
			UICamera.Notify( oObj, "OnPress", false );
		}

		/// <summary>The camera of the object's UI: the one under its root.</summary>
		private static Camera CameraOf( GameObject oObj )
		{
			return oObj.transform.root.GetComponentInChildren<Camera>();
		}

		/// <summary>Where the player touches the object: the centre of its box collider, else its position.</summary>
		private static Vector3 PointOf( GameObject oObj )
		{
			BoxCollider cBox = oObj.GetComponent<BoxCollider>();
			return ( cBox != null ) ? cBox.bounds.center : oObj.transform.position;
		}

		/// <summary>The text typed into the field, then submitted.</summary>
		private static void Type( string sPath, string sText, TextWriter cOut )
		{
			GameObject oObj = FindActive( sPath, cOut );
			UIInput cInput = ( oObj != null ) ? oObj.GetComponent<UIInput>() : null;
			if( cInput == null )
			{
				if( oObj != null )
				{
					cOut.WriteLine( "no UIInput at " + sPath );
				}
				return;
			}
			cInput.isSelected = true;
			cInput.value = sText;
			cInput.Submit();
		}

		/// <summary>The menu's section, then the path and text of every active label.</summary>
		private static void PrintScreen( TextWriter cOut )
		{
			cOut.WriteLine( "section " + ( ( CMenuMan.Instance != null ) ? CMenuMan.Instance.NowSect : "(no menu)" ) );
			foreach( UILabel cLabel in UnityEngine.Object.FindObjectsOfType( typeof( UILabel ) ) )
			{
				cOut.WriteLine( PathOf( cLabel.transform ) + " | " + cLabel.text.Replace( "\n", "\\n" ) );
			}
		}

		/// <summary>The active object at the full path from its root, or null (said on cOut).</summary>
		private static GameObject FindActive( string sPath, TextWriter cOut )
		{
			GameObject oObj = GameObject.Find( "/" + sPath );
			if( oObj == null )
			{
				cOut.WriteLine( "no active object at " + sPath );
			}
			return oObj;
		}

		private static string PathOf( Transform tObj )
		{
			List<string> lsName = new List<string>();
			for( Transform t = tObj; t != null; t = t.parent )
			{
				lsName.Insert( 0, t.name );
			}
			return string.Join( "/", lsName );
		}
	}
}
