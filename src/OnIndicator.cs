/*
 * Spawns one indicator per leader of the current level under the first child, each aimed at
 * GameManager.instance.leaders[i] and showing that leader's defense sprite for its role and
 * colour. It needs the leaders list to hold at least LevelLeader entries when Start runs.
 */
using UnityEngine;
using UnityEngine.UI;

public class OnIndicator : MonoBehaviour
{
    public GameObject indicatorPrb;

    private MyScriptsSaveData data;

    private void Start()
    {
        int index = PlayerPrefs.GetInt("Level");
        data = MyScriptsSaveData.GetManagerVars(); 

        for (int i = 0; i < data.levels[index].LevelLeader; i++)
        {
            GameObject indicator = Instantiate(indicatorPrb, this.transform.GetChild(0));
            indicator.GetComponent<LocationIndicator>().TargetToIndicate = GameManager.instance.leaders[i];
            int roleNum = GameManager.instance.leaders[i].GetComponent<Leader>().roleSpriteNum;
            int colorNum = GameManager.instance.leaders[i].GetComponent<Leader>().roleColorNum;
            indicator.transform.GetChild(0).GetComponent<Image>().sprite = data.Roles[roleNum].roleColors[colorNum].defense;
        }
    }
}
