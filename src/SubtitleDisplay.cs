/*
 * Shows the subtitle line whose time window contains the current playback time of whichever video
 * player is assigned, preferring localised text over the line's own text. Reset, which runs on
 * Start, stamps every line with its list index and clears its displayed flag. Update uses that
 * index as the key to look up the translation. Stop drops both the current line and the subtitle
 * data, after which FetchLine finds nothing and each frame keeps the text empty.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.Video;
using TMPro;
using yaga.code.game.scriptableobjects;
using yaga.code.game.ui.utils;

public class SubtitleDisplay : MonoBehaviour
{
    public SubtitleData subtitlesData;
    public VideoPlayer unityPlayer;
    public YagaVideoPlayer videoPlayer;
    public TextMeshProUGUI subtitleDisplayText;
    private SubtitleLine currentLine;

    void Start()
    {
        Reset();
    }

    public void Reset()
    {
        ResetSubtitleData();
    }
    
    public void Stop()
    {
        currentLine = null;
		this.subtitlesData = null;
        SetSubtitleText(string.Empty);
    }

	void SetSubtitleText(string text)
	{
		if (subtitleDisplayText)
        {
			subtitleDisplayText.text = text;
        }
    }

	void Update()
    {
        // When both players are assigned, the Unity player's time is read last and wins; with
        // neither, the time stays 0.
        double currentTime = 0;

        if (videoPlayer != null)
        {
            currentTime = videoPlayer.time;
        }

        if (unityPlayer != null)
        {
            currentTime = unityPlayer.time;
        }

        SubtitleLine line = this.FetchLine(currentTime);

        if(line == null)
        {
            SetSubtitleText(string.Empty);
            return;
        }

        // subtitlesData is non-null here, because FetchLine returns null without it.
        if(this.subtitlesData.TryGetLocalisedText(line.Index, out string localisedText))
        {
            SetSubtitleText(localisedText);
        } 
        else
        {
            SetSubtitleText(line.SubtitleText);
        }
    }

	void ResetSubtitleData()
    {
        if (this.subtitlesData == null)
        {
            this.currentLine = null;
            SetSubtitleText(string.Empty);
            return;
        }

        if (this.subtitlesData.SubtitleLines == null)
        {
            return;
        }

        // Select is lazy, so ToList is what forces the lambda to run over every line; without it
        // no index or flag would be set.
        this.subtitlesData.SubtitleLines.Select(x =>
        {
            x.Displayed = false;
            x.Index = this.subtitlesData.SubtitleLines.IndexOf(x);
            return x;
        })
        .ToList();
    }

	SubtitleLine FetchLine(double currentTime)
	{
        if (this.subtitlesData == null)
        {
            return null;
        }
        
        if (this.subtitlesData.SubtitleLines == null)
        {
            return null;
        }
        
        // The start is exclusive and the finish inclusive: a line from 1.0 to 3.0 is not shown at
        // 1.0 but is shown at 3.0. Where lines overlap, the earliest in the list wins.
        return this.subtitlesData.SubtitleLines.FirstOrDefault(x => x != null && x.StartTimeSeconds < currentTime && currentTime <= x.FinishTimeSeconds);
	}        
}
