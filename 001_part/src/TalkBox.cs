/*
 * Runs a tutorial speech box. PlayTurn loads the lines for a turn number in the current language,
 * shows the box and starts the first line. Update types the current line one character at a time.
 * When a line is finished, View_step runs 1.5 seconds later for the next line. After the last line
 * it increments the turn, hides the box and passes the new turn to CompleteFunction. Showing the
 * box halves the music volume when music is on, and hiding it restores full volume.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class TalkBox : MonoBehaviour
{
	public CompleteDelegate CompleteFunction;
	
	public GameObject character;
	public UILabel label;
	
	public Vector3 viewPos;
	
	/// <summary>
	/// This is the number of frames between typed characters; Update counts frames rather than
	/// seconds, so the typing speed follows the frame rate.
	/// </summary>
	private int texttime = 2;
	
	/// <summary>
	/// _turn is the tutorial turn whose lines are loaded, and _step is the index of the line
	/// currently shown from texts.
	/// </summary>
	private int _turn = 0;
	private int _step = 0;
	
	private List<string> texts = new List<string>();
	
	/// <summary>
	/// msg is the line being typed, textcount is how many of its characters are shown, and time
	/// counts frames since the last character.
	/// </summary>
	private string msg;
	private int textcount = 0;
	private int time = 0;
	
	/// <summary>
	/// View_step sets this flag to start typing a line, and WriteText clears it when the line is
	/// complete.
	/// </summary>
	private bool isPlay = false;
	
	/// <summary>
	/// The setter is private; only PlayTurn, View_step and Initialize change the turn.
	/// </summary>
	public int turn
	{
		get {
			return _turn;
		}
	}
	
	/// <summary>
	/// Resets every counter and the loaded lines, and drops a pending View_step, but does not hide
	/// the box.
	/// </summary>
	public void Initialize()
	{
		// WriteText schedules View_step with a delay, so without this cancel an old timer could
		// advance or close the box after a reset.
		CancelInvoke("View_step");
		_turn = 0;
		_step = 0;
		
		time = 0;
		textcount = 0;
		
		texts.Clear();
		
		label.text = string.Empty;
		isPlay = false;
	}
	
	public void Exit()
	{
		Initialize();
	}
	
	public void SetVisible(bool b)
	{
		if(b)
		{
			// Only a change of state touches volume, activation and position, so repeated calls
			// with the same flag do nothing.
			if(gameObject.active == false){
				if(OptionConfig.GetKey(OptionConfig.OPTION_MUSIC) == 1) {
					SoundControl.instance.SetBGMVolume(0.5f);
				}
				
				gameObject.SetActiveRecursively(b);
				// viewPos is where the box sits on screen while it is shown.
				gameObject.transform.localPosition = viewPos;
				Defines.ChangeLocalization(gameObject);
			}
		}
		else
		{
			if(gameObject.active){
				if(OptionConfig.GetKey(OptionConfig.OPTION_MUSIC) == 1) {
					SoundControl.instance.SetBGMVolume(1.0f);
				}
		
				gameObject.SetActiveRecursively(b);
				gameObject.transform.localx(3000);
			}
		}
	}
	
	public void PlayTurn(int num)
	{
		_turn = num;
		_step = 0;
		textcount = 0;
		label.text = string.Empty;
		
		// Japanese and Korean have their own tables, and every other language uses English.
		switch(Defines.Langauge)
		{
			case SystemLanguage.Japanese:
				SetTextJPN(_turn);
				break;
			case SystemLanguage.Korean:
				SetTextKOR(_turn);
				break;
			default:
				SetTextENG(_turn);
				break;
		}
		
		SetVisible(true);
		// A turn with no lines (for example 1, 3 or 7) leaves texts empty. PlayTurn(1) therefore
		// shows the box, hides it at once and calls CompleteFunction(2).
		View_step();
	}
	
	/// <summary>
	/// Invoke calls this method by name, so renaming it would break the step to the next line.
	/// </summary>
	private void View_step()
	{
		// A step past the last line ends the turn. The turn reported is one above the turn just
		// played, so finishing turn 2 reports 3.
		if(_step < texts.Count){
			msg = texts[_step];
			isPlay = true;
		}
		else
		{
			_turn++;
			SetVisible(false);
			if(CompleteFunction != null){
				CompleteFunction(_turn);
			}
		}
	}

	void Update()
	{
		if(isPlay){
			// With texttime at 2, a character appears every second frame while typing.
			time ++;
			if(time >= texttime){
				WriteText();
				time = 0;
			}
		}
	}
	
	private void WriteText()
	{
		if(msg != string.Empty){
			// Substring takes textcount characters, so the first call shows nothing and the full
			// line appears when textcount equals its length. A 5-character line takes 6 calls,
			// which is 12 frames.
			label.text = msg.Substring(0, textcount);
			// The talk sound plays only on even counts, so it plays for every other character.
			if(textcount % 2 == 0)
				SoundControl.instance.PlayWithNoStop("Tutorial_Talk");
			
			if(msg.Length > textcount){
				textcount ++;
			}else{
				isPlay = false;
				textcount = 0;
				_step ++;
				// The next line, or the end of the turn, follows 1.5 seconds after a line is
				// finished.
				Invoke("View_step",1.5f);
			}
		}
	}
	
	/// <summary>
	/// Korean lines are keyed by turn number. A turn with no case leaves texts empty, which makes
	/// View_step end that turn straight away. Each \n is a line break in the label.
	/// </summary>
	public void SetTextKOR(int num)
	{
		texts.Clear();
		switch(num){
			case 0:
				texts.Add("안녕?\n만나서 반가워^^");
				texts.Add("지금부터!\n내가 하늘 높이\n 큐브 쌓는 방법을\n전수해 줄께");
				texts.Add("화면을 터치해봐\n터치!터치!");
				break;
			case 2:
				texts.Add("아주 잘했어!");
				texts.Add("잘지켜보다가\n타이밍을 맞춰서\n다시 터치하면 돼!");
				break;
			case 4:
				texts.Add("지금 터치하면 돼!");
				break;
			case 5:
				texts.Add("와우!\n너무 잘하는데?!");
				texts.Add("이제 자유롭게\n5층까지 쌓아보자!");
				break;
			case 6:
				texts.Add("그래 바로 이거야!");
				texts.Add("어? 저건 바로\n자석 큐브야!\n한번 쌓아볼까?");
				break;
			case 8:
				texts.Add("터치!");
				break;
			case 10:
				texts.Add("이게 바로\n자석효과의 힘이야!");
				texts.Add("이것을 성공하면\n다음 3개 큐브는\n어디에서 떨어뜨려도\n큐브에 찰싹 달라붙어.");
				texts.Add("더 신나게 터치해보자!");
				break;
			case 12:
				texts.Add("어때?!\n멋있지?");
				texts.Add("저건 스타큐브야!\n기대해도 좋아!");
				break;	
			case 14:
				texts.Add("신나게 터치 터치!");
				break;
			case 16:
				texts.Add("다음은 피버효과에\n대해 알려줄께!!");
				texts.Add("이것을 성공하면\n5개 큐브를 쌓을때까지\n그대로 멈춰있을꺼야.");
				texts.Add("그때 신나게\n터치해봐");
				break;	
			case 17:
				texts.Add("어때?!\n너무 쉽지?");
				break;	
			case 18:
				texts.Add("위에 게이지는\n큐브를 쌓을때마다 차는\n피버게이지야");
				texts.Add("꽉차면 보너스로\n피버효과가 시작되니까\n잘 쌓는게 중요해!");
				texts.Add("아래를\n 한번 봐봐.");
				break;	
			case 19:
				texts.Add("곰돌이 3마리 보이지?\n저 곰돌이 횟수만큼\n큐브가 떨어져도 괜찮아.");
				texts.Add("이 곰돌이는\n 10층부터 시작되는데\n모두 잃으면 슬퍼질꺼야!");
				break;	
			case 20:
				texts.Add("자 이제 준비됐지?");
				texts.Add("친구들이\n즐겁게 놀 수 있게\n 신나게 터치해보자.");
				texts.Add("출발!!");
				break;	
		}
	}
	
	/// <summary>
	/// Japanese lines use the same turn numbers as the Korean table.
	/// </summary>
	public void SetTextJPN(int num)
	{
		texts.Clear();
		switch(num){
			case 0:
				texts.Add("こんにちは\n始めまして!");
				texts.Add("今から\n僕が遊び方を\n教えてあげるね!");
				texts.Add("画面を\nタッチしてみて");
				break;
			case 2:
				texts.Add("よく出来たね!");
				texts.Add("少し待って\nキューブが真上に来たら\nまたタッチするんだ!");
				break;
			case 4:
				texts.Add("今だよ!\nタッチ!");
				break;
			case 5:
				texts.Add("ワォ!\nやるね♪");
				texts.Add("じゃあ自由に\n5階まで\n積み重ねてみようか?");
				break;
			case 6:
				texts.Add("お～っそうそう!");
				texts.Add("おっ?これは\n磁石キューブだよ!\n試しに重ねてみて!");
				break;
			case 8:
				texts.Add("画面をしばらく\nタッチし続けてみて!");
				break;
			case 10:
				texts.Add("よし!\n磁石効果が\n発動したよ!");
				texts.Add("これを発動すると\n次の3つ目のキューブまで\n重ねやすくなるよ");
				texts.Add("タッチ!");
				break;
			case 12:
				texts.Add("どう?\nなんかよさそうじゃない?");
				texts.Add("あれはスターキューブだよ!\nこれは期待!");
				break;
			case 14:
				texts.Add("タッチ!");
				break;
			case 16:
				texts.Add("フィーバー効果発動!");
				texts.Add("発動すると\n次の5つ目までキューブを\n止められるんだ");
				texts.Add("その時にドンドン\nタッチすればいいよ～\nやってみて!");
				break;
			case 17:
				texts.Add("どう!?\nやってみたら\nかんたんでしょう?");
				break;	
			case 18:
				texts.Add("画面上のゲージは\n重ねる毎に増える\nフィーバーゲージだ!");
				texts.Add("ゲージが溜まると\nフィーバー効果が\n発動されるよ\n上手に重ねるのが\nポイント!");
				texts.Add("画面の下を\nみてみて?");
				break;
			case 19:
				texts.Add("このくまさんは\nライフだよ");
				texts.Add("10階からは\n失敗する度に\nー個なくなっちゃうよ～");
				break;	
			case 20:
				texts.Add("みんなで\n楽しく遊べるように\n最善を尽くそう!");
				texts.Add("さあ、準備は出来た?\nお空の散歩を\n楽しもう!");
				texts.Add("出発!");
				break;	
		}
	}
	
	/// <summary>
	/// English lines use the same turn numbers; for turn 10 the English table has two lines where
	/// the Korean table has three.
	/// </summary>
	public void SetTextENG(int num)
	{
		texts.Clear();
		switch(num){
			case 0:
				texts.Add("Hello\nNice to meet you!");
				texts.Add("I will teach you\nhow to play");
				texts.Add("Now touch the screen");
				break;
			case 2:
				texts.Add("Good job!");
				texts.Add("Wait untill the Qube\nis right on top\nand touch to drop!");
				break;
			case 4:
				texts.Add("Right now!\nTouch!");
				break;
			case 5:
				texts.Add("Wow!\nNice!");
				texts.Add("Ok!\nNow, how about we \nstack 5 floors\non your own?");
				break;
			case 6:
				texts.Add("Oh that's it!");
				texts.Add("Oh? This is a\nMagnet Qube!\nLet's stack them.");
				break;
			case 8:
				texts.Add("Now touch the screen\nand hold!");
				break;
			case 10:
				texts.Add("Good!\nMagnet effect is \nnow ready!");
				texts.Add("Stack this one\nand the next 3 Qubes\nwill become\neasier to stack.");
				break;
			case 12:
				texts.Add("How about that!\nIt's awesome right?");
				texts.Add("That's a Star Qube!\nOh you will like\nthis one!");
				break;
			case 14:
				texts.Add("Touch!");
				break;
			case 16:
				texts.Add("Fever effect is ready!");
				texts.Add("Stack this Qube\nand movement of the \nQube will be paused\nfor the next 5");
				texts.Add("When that happens\ntap continually\nto drop the Qube.\nNow try them!!");
				break;
			case 17:
				texts.Add("How was it?\nIt's easier then\nit seems right?");
				break;	
			case 18:
				texts.Add("The gauge at the top\nis the fever gauge.\nIt fills as you stack.");
				texts.Add("When the gauge is full\nbonus Fever mode\nwill be activated.");
				texts.Add("Now look \nat the bottom.");
				break;
			case 19:
				texts.Add("Those bears\nare your Life.");
				texts.Add("After 10th floor\nyou will loose one\nfor each mistake.");
				break;	
			case 20:
				texts.Add("Try your best\nand have fun\nwith your friends! ");
				texts.Add("Are you ready?\nIt's time to enjoy \nthe festival in the sky!");
				texts.Add("Let's go!");
				break;	
		}
	}
	
	/// <summary>
	/// The argument is the turn after the one that just ended.
	/// </summary>
	public delegate void CompleteDelegate(int t);
}
