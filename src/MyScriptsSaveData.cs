/*
 * Holds the game's fixed data as one ScriptableObject asset: role, knife and level tables, prefabs
 * for leaders, four obstacle kinds and five props, plus a pool of display names. The tables use
 * serializable data classes, so their rows are edited in the Unity inspector and saved in the
 * asset. Code reaches the asset through GetManagerVars, which loads it by name from a Resources
 * folder. Nothing here changes at runtime; the class only carries values.
 */
using UnityEngine;
using System.Collections.Generic;
/// <summary>
/// MyScriptsSaveData的序列化
/// </summary>
[CreateAssetMenu(fileName = "Data", menuName = "SaveData", order = 2)]
public class MyScriptsSaveData : ScriptableObject
{
    /* MyScriptsSaveData类用于储存一些固定数据,因为使用了可序列化的数据类,所以保存的数据可以实时对应在unity上修改 */
    public Roles[] Roles;
    /// <summary>
    /// Rows are Kinfes entries, each pairing a number and price with the prefab that entry spawns.
    /// </summary>
    public Kinfes[] kinfes;
    /// <summary>
    /// Rows are LevelData entries; the list order is the order in which the inspector shows the
    /// levels.
    /// </summary>
    public LevelData[] levels;

    /// <summary>
    /// These prefab references are plain inspector slots and stay null until they are assigned in
    /// the asset.
    /// </summary>
    public GameObject LeaderPrb;
    public GameObject ObstaclePrbOne;
    public GameObject ObstaclePrbTwo;
    public GameObject ObstaclePrbThr;
    public GameObject ObstaclePrbFour;
    public GameObject speedProp;
    public GameObject protectProp;
    public GameObject weaponBProp;
    public GameObject weaponSProp;
    public GameObject absorbProp;

    /// <summary>
    /// Resources.Load returns null when no asset named LevelsDatas of this type sits under a
    /// Resources folder, so callers receive null in that case.
    /// </summary>
    public static MyScriptsSaveData GetManagerVars()
    {
        // 是从资源文件（Assets/Resource）根目录下读取数据（LevelsDatas）
        return Resources.Load<MyScriptsSaveData>("LevelsDatas");
    }

    /// <summary>
    /// HideInInspector only hides the array, and Unity still serializes it, so an existing asset
    /// keeps the array it last saved and changes to this initializer reach only newly created
    /// assets. Several names appear more than once, so drawing entries at random can give the same
    /// name twice.
    /// </summary>
    [HideInInspector]
    public string[] nameStr = {
"Curtain",
"AllureLove",
"MoMaek",
"Tenderness",
"Flowers",
"Poison丶biting",
"Desperate",
"Koreyoshi",
"Adam",
"Eve",
"Adolph",
"Adolph",
"Adolpha",
"Alan",
"Alana",
"Alexander",
"Alexandra",
"Ashley",
"Azarias struggle",
"Baslilon",
"Basilia",
"Beverley",
"Bing",
"Binga",
"Brand",
"Brandy",
"Brian",
"Clare",
"Clara",
"Castor",
"Casta struggle",
"Koreyoshi",
"Adam",
"Eve",
"Adolph",
"Adolph",
"Cecil",
"Cecilla",
"Chritian",
"Christine",
"Clive",
"Cleva",
"Dale",
"Daniel",
"Darcy",
"Danielle",
"Darcy",
"Darcie",
"Darius",
"Dale",
"Daria",
"Darcy",
"Donald",
"Donalda",
"Dominic",
"Dominica",
"Alice",
"Amy",
"Abel",
"Achilles",
"Adam",
"Adan",
"Addison",
"Ade",
"Adam",
"Adley",
"Adolph",
"Agustin",
"Ahren",
"Aidan",
"Alban",
"Albert",
"Alcander",
"Alfred",
"Allen",
"Alphonse",
"Alvin",
"Anders",
"Andrew",
"Andy",
"Angelo",
"Angus",
"Anker",
"Anthony",
"Armand",
"Asher",
"August Baldwin",
"Bali",
"Barclay",
"Barnett",
"Barney",
"Baron",
"Barrett",
"Barth",
"Beck",
"Ben",
"Benjamin",
"Benson",
"Berkeley",
"Bern",
"Bill",
"Billy",
"Bob",
"Bobby",
"Bowen",
"Bradley",
"Brady",
"Brand",
"Brian",
"Brooks",
"Bruno",
"Bryant",
"Buddy",
"Burton",
"Byron",
"Caesar",
"Cain",
"Clavin",
"Cari",
"Carlos",
"Carter",
"Cavan",
"Chale",
"Chandler",
"Charles",
"Chen",
"Chevalier",
"Chilton",
"Christoph",
"Clark",
"Clement",
"Clinton",
"Colin",
"Conan",
"Conrad",
"Cornell",
"Crispin",
"Curtis",
"Cyrus",
"Dalton",
"Dan",
"Daniel",
"Danny Daren",
"Darin",
"Davis",
"Delbert",
"Dick",
"Dionysius",
"Dirk",
"Dixon",
"Dominick",
"Donal",
"Douglas",
"Duncan",
"Dustin",
"Eddy",
"Edison",
"Edison",
"Edward",
"Elden",
"Elgin",
"Elkan",
"Elliot",
"Elmo",
"Elvin",
"Fabian",
"Faris",
"Frederick",
"Gabe",
"Gage",
"Gamal",
"Giles",
"Habib",
"Gerald",
"Hadley",
"Henry",
"Holden",
"Id",
"Herman",
"Hamdi",
"Ishmael",
"Itzak",
"Jake",
"Jarek",
"Jasper",
"Kai",
"Kenelm",
"Kellen",
"Kenyon",
"Kermit",
"Leroy",
"Khalil",
"London",
"Lucius",
"Kiefer",
"Marshall",
"Nabil",
"Mark",
"Nalu Oakes",
"Orlando",
"Oscar",
"Owen",
"Paddy",
"Obert",
"Phillip",
"Qays",
"Ranen",
"Palma",
"Reuben",
"Rick",
"Riordon",
"Seamus",
"Steve",
"Stuart",
"Thanos",
"Simon",
"Tierney",
"Victor",
"Walker",
"Whitley",
"Vail",
"Wilfred",
"Yancy",
"Yule",
};
}
/// <summary>
/// One serializable row per level; every field is a plain number or string that the inspector edits
/// directly.
/// </summary>
[System.Serializable]
public class LevelData
{
    public int LevelLeader;
    public int LevelObstacle;
    public int LevelUpgradeNum;
    public string LevelName ;
    public int LevelDiffOneNum;
    public int LevelDiffTwoNum;
    public int LevelDiffThrNum;
}
[System.Serializable]
public class Kinfes
{
    public int KinfeNum;
    public int KinfePrice;
    public GameObject kinfePrb;
}
/// <summary>
/// One selectable role: its price, a list of defense prefabs and a list of sprite sets in
/// roleColors.
/// </summary>
[System.Serializable]
public class Roles
{
    public List<GameObject> defense;
    public int rolePrice;
    public List<RoleColors> roleColors;
}
/// <summary>
/// A sprite set for one role colour, with two attack sprites, two defense sprites and one sprite
/// each for the snicker and loser poses.
/// </summary>
[System.Serializable]
public class RoleColors
{
    public Sprite attack;
    public Sprite attack1;
    public Sprite defense;
    public Sprite defense1;
    public Sprite snicker;
    public Sprite loser;
}
