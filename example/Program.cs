// The start: plays the game scene in the console, one command-line word at a time.
//   a number  taps the bottle and lands it at that angle in degrees (within 10 of 0 is upright)
//   video     watches the rewarded video in the window a miss opens, keeping the score
//   no        closes that window without the video, dropping the score to 0
using System;
using System.Globalization;

var scene = GameScene.Build();
GameScene.Run(0.1f);
foreach (var word in args)
{
    string done;
    if (word == "video")
    {
        AdsManager.Instance.ShowRewardBasedVideo(true);
        done = "watched the video";
    }
    else if (word == "no")
    {
        ScoreManager.CloseVideo();
        done = "closed the window";
    }
    else
    {
        done = scene.Throw(float.Parse(word, CultureInfo.InvariantCulture));
    }
    GameScene.Run(1f);
    Console.WriteLine($"{word}: {done}; score {scene.Score.GetScore()}, best {PlayerPrefsData.GetBestScore()}, " +
        $"coins {PlayerPrefsData.GetCoins()}, daily box {scene.DailyText.text}, " +
        $"rewarded window {(scene.RewardedWindow.activeSelf ? "open" : "closed")}");
}
