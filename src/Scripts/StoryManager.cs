/*
 * Shows the story panel and sets its text to StoryTextList's entry at the shared static index
 * TextNum.
 */
using UnityEngine;
using UnityEngine.UI;


public class StoryManager : MonoBehaviour {

    public static int TextNum = 0;
    public GameObject StoryPanel, StoryText;
    private string[] StoryTextList = {"","","","","","","","","","","ついに部屋から脱出できた！"};

    public void ClearStory(){
        StoryPanel.SetActive(true);
        StoryText.GetComponent<Text>().text = StoryTextList[TextNum];
    }
}
