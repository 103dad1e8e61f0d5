/*
 * Implements an in-game debug console built on an NGUI input field and text list. The static
 * AddText method appends lines only when debug output is enabled, and CheckWrite appends the list
 * to a timestamped log file and clears it once it outgrows a configured size, or unconditionally
 * on quit. OnSubmit echoes commands, records them in a history, handles the built-in commands d
 * and c (a does nothing), passes everything else to ConCommand, and copies the list text to the
 * clipboard. Update highlights the window while it or a direct child is hovered or selected, moves
 * it with Ctrl and the arrow keys, and steps back through the history with Alt.
 */
using System;
using System.IO;
using System.Reflection;
using System.Collections.Generic;

using UnityEngine;

namespace Ord.Client
{
	using Ord.Client.Common;
	using Ord.Client.Menu;

	[RequireComponent(typeof(UIInput))]
	public class ConsoleInput : MonoBehaviour
	{
		public UITextList textList;
		public bool fillWithDummyData = false;

		private UIInput m_uiInput;
		private GameObject m_oConsoleWindow;
		private UISprite m_uiSprite;
		private int m_iLines = 0;

		private List<string> m_lsCmdLog = new List<string>();
		private int m_iLogIdx = 0;
		/// <summary>
		/// This is true while the user is browsing the history with Alt; it stops a recalled
		/// command from being added to the history again.
		/// </summary>
		private bool m_bBackLog = false;

		private string m_sWritePath;

		public static ConsoleInput Instance
		{
			get { return s_instance; }
		}

		private static ConsoleInput s_instance;

		public void SetConsoleWindow(bool bEnable)
		{
			m_oConsoleWindow.SetActive(bEnable);
		}

		public void MoveConsoleWindow(float x, float y)
		{
			m_oConsoleWindow.transform.position += new Vector3(x, y);
		}

		public void Awake()
		{
			s_instance = this;

			m_iLines = 0;

			m_uiInput = GetComponent<UIInput>();
			// Limits the input label to a single line.
			m_uiInput.label.maxLineCount = 1;

			m_iLogIdx = 0;
			m_bBackLog = false;

			// The file name is fixed once per Awake, so every write in this session appends to the
			// same relative path.
			m_sWritePath = "ConsoleLog_" + System.DateTime.Now.ToString("yyyyMMdd_HHmmss") + ".txt";

			if (fillWithDummyData && textList != null)
			{
				for (int i = 0; i < 30; ++i)
					textList.Add((((i & 1) == 0) ? "[FFFFFF]" : "[AAAAAA]") + "testing line " + i + "[-]");
			}

			m_oConsoleWindow = GameObject.Find("ConsoleWindow");
			if (m_oConsoleWindow != null)
			{
				m_uiSprite = m_oConsoleWindow.GetComponent<UISprite>();
			}

			AddText("Start Application.");
		}

		public void Start()
		{
		}

		public void OnSubmit()
		{
			if (textList != null)
			{
				string text = NGUIText.StripSymbols(m_uiInput.value);

				if (string.IsNullOrEmpty(text) == false)
				{
					if (m_bBackLog == false)
					{
						m_lsCmdLog.Add(text);
					}
					textList.Add(text);

					if (text.CompareTo("d") == 0)			// CDebugParamableのすべてを表示
					{
						System.Type t = typeof(CDebugParam);
						// Lists every public field of CDebugParam with its current value read from
						// the singleton.
						FieldInfo[] finfos = t.GetFields();
						for (int i = 0; i < finfos.Length; i++)
						{
							textList.Add(string.Format("{0} = {1}", finfos[i].Name, finfos[i].GetValue(CDebugParam.Instance)));
						}
					}
					else if (text.CompareTo("c") == 0)		// クリア
					{
						textList.Clear();
					}
					else if (text.CompareTo("a") == 0)
					{
					}
					else
					{
						// コマンド実行
						ConCommand.OnConsoleCommand(text);
					}

					m_uiInput.value = string.Empty;
					m_uiInput.isSelected = false;
					m_bBackLog = false;
				}

				// This clipboard copy also runs when the submitted text was empty.
				GUIUtility.systemCopyBuffer = ConsoleInput.Instance.textList.FinalText();
			}
		}

		public void Update()
		{
			bool isOver = false;

			if (UICamera.selectedObject == m_oConsoleWindow || UICamera.hoveredObject == m_oConsoleWindow)
				isOver = true;
			else
			{
				// Only direct children are checked; deeper descendants do not count as hovering.
				foreach (Transform childTransform in m_oConsoleWindow.transform)
				{
					if (UICamera.selectedObject == childTransform.gameObject || UICamera.hoveredObject == childTransform.gameObject)
						isOver = true;
				}
			}

			if (m_oConsoleWindow.activeInHierarchy == true)
			{
				float move_x = 0.0f;
				float move_y = 0.0f;

				if (Input.GetKey(KeyCode.LeftControl) == true || Input.GetKey(KeyCode.RightControl) == true)
				{
					// When both keys are held, later checks overwrite earlier ones, so Down wins
					// over Up and Right wins over Left. For example, Ctrl+Up+Right moves the
					// window by (0.05, 0.05) every frame.
					if (Input.GetKey(KeyCode.UpArrow) == true)
					{
						move_y = 0.05f;
					}
					if (Input.GetKey(KeyCode.DownArrow) == true)
					{
						move_y = -0.05f;
					}
					if (Input.GetKey(KeyCode.LeftArrow) == true)
					{
						move_x = -0.05f;
					}
					if (Input.GetKey(KeyCode.RightArrow) == true)
					{
						move_x = 0.05f;
					}

					if (Mathf.Abs(move_x) > 0.0f || Mathf.Abs(move_y) > 0.0f)
					{
						this.MoveConsoleWindow(move_x, move_y);
					}
				}
			}

			if (Input.GetKeyDown("right alt") || Input.GetKeyDown("left alt"))
			{
				if (m_bBackLog == false)
				{
					// The first Alt press jumps to the newest entry, and each later press steps
					// one entry older. With three entries, the presses show indices 2, 1 and 0,
					// then a fourth press reaches -1, clears the input and leaves browsing.
					m_iLogIdx = m_lsCmdLog.Count - 1;
					m_bBackLog = true;
				}
				else
				{
					m_iLogIdx--;
				}

				if (m_iLogIdx >= 0)
				{
					m_uiInput.value = m_lsCmdLog[m_iLogIdx];
					m_uiInput.isSelected = true;
				}
				else
				{
					m_uiInput.value = string.Empty;
					m_bBackLog = false;
				}
			}

			if (isOver == true)
			{
				// Only the alpha changes with hover, 0.8 against 0.6 otherwise.
				m_uiSprite.color = new Color(0.5f, 1.0f, 0.5f, 0.8f);
			}
			else
			{
				m_uiSprite.color = new Color(0.5f, 1.0f, 0.5f, 0.6f);
			}
		}

		public void OnApplicationQuit()
		{
			AddText("End Application.");

			CheckWrite(true);
		}

		/** ログファイルに書き込む */
		public void CheckWrite(bool bForce = false)
		{
			// Writes once the list's MaxLines() exceeds WriteConsoleSize, or whenever the call is
			// forced.
			if (CDebugParam.Instance.WriteConsoleSize < ConsoleInput.Instance.textList.MaxLines() || bForce == true)
			{
				if (CDebugParam.Instance.WriteConsoleLog == true)
                {
                    StreamWriter sw = new StreamWriter(m_sWritePath, true);
                    sw.WriteLine(ConsoleInput.Instance.textList.FinalText());
                    sw.Flush();
					sw.Close();
				}

                // The list is cleared even when file logging is off, so those lines are discarded.
                textList.Clear();
			}
		}

		public static void AddText(string sText)
		{
			// Lines are silently dropped when debug mode is off, when WriteConsoleSize is zero or
			// less, or when no console instance exists yet.
			if (CStartUp.Instance != null && CStartUp.Instance.m_bDebug == false)
				return;

			if (CDebugParam.Instance == null || CDebugParam.Instance.WriteConsoleSize <= 0)
				return;

			if (Instance == null)
				return;

			Instance.textList.Add(sText);
			Instance.m_iLines++;
			Instance.CheckWrite();
		}
	}
}
