/*
 * Arrow-driven picker over the display resolutions the screen reports. On the first frame it
 * replaces the option list with "WIDTHxHEIGHT" strings and shows the one matching the current
 * resolution. Each arrow press then parses the shown text back into numbers and applies it,
 * keeping the current fullscreen state.
 */
using TMPro;
using UnityEngine;

public class ResolutionSelectionWidget : SelectionWithArrowsWidget
{
    private Resolution[] resolutions = null;
    
    private void Update()
    {
        // The list is built lazily, once, on the first Update, and stays cached afterwards because
        // the null check then fails.
        if (resolutions == null)
        {
            resolutions = Screen.resolutions;
            
            OptionsStrings.Clear();
            foreach (Resolution resolution in resolutions)
            {
                OptionsStrings.Add(resolution.width + "x" + resolution.height);
            }

            // For example, if the current resolution is 1920x1080 and that is entry 3 of
            // Screen.resolutions, both the shown text and CurrentIndex become entry 3.
            int index = GetIndexOfCurrentResolutin();
                            
            CurrentSelectionText.text = OptionsStrings[index];
            CurrentIndex = index;
        }
    }

    public override void HandleSelection()
    {
        // Reverses the "WIDTHxHEIGHT" format built in Update, so "1920x1080" splits into "1920"
        // and "1080".
        string[] res = CurrentSelectionText.text.Split('x');
        int width = int.Parse(res[0]);
        int height = int.Parse(res[1]);
        
        Screen.SetResolution(width, height, Screen.fullScreen);
    }

    private int GetIndexOfCurrentResolutin()
    {
        // Get the current resolution
        Resolution currentResolution = Screen.currentResolution;

        // Find the index of the exact resolution in the array
        for (int i = 0; i < resolutions.Length; i++)
        {
            if (resolutions[i].width == currentResolution.width && 
                resolutions[i].height == currentResolution.height)
            {
                return i;
            }
        }
        
        // No exact width and height match falls back to the first listed resolution.
        return 0;
    }
}
