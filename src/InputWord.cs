/*
 * Keeps the player's nickname in step between the input field, the stored user name and the
 * server. Start fills the field from the stored name. When the name is still the "Unkown"
 * placeholder on a later launch, Start opens the set-name dialog instead. InputOver and
 * SetUserNewName store a new name and raise the static mSendNameFlag, and Update polls that flag
 * each frame, sending the name once SendMsg reports it can send. ChangeNameIndex must run before
 * SetUserNewName to pick anything but the first entry of the built-in list, since both share
 * mNameIndex.
 */
using UnityEngine;
using UnityEngine.UI;
public class InputWord : MonoBehaviour
{
    [HideInInspector]
    static public int mSendNameFlag = 0;
    /// <summary>
    /// Index into the 160-entry name list read by GetUserName; it starts at 0 and only
    /// ChangeNameIndex changes it.
    /// </summary>
    static public int mNameIndex;
    void Start()
    {
        // An empty stored name is replaced by the "Unkown" placeholder, so later checks can spot
        // an unnamed player by that string.
        if (GameDefine.GetUserName() == string.Empty)
        {
            GameDefine.SetUserName("Unkown");
        }
        else if (GameDefine.GetUserName() == "Unkown")
        {
            // The dialog is only offered once the game has started at least twice, so a first
            // launch with the placeholder name is left alone.
            if (GameDefine.GetGameStartNum() >= 2)
            {
                TCDlg.CreateDlg(DlgType.kDlgSetName, string.Empty);
            }
        }
        else
        {
            // A real stored name is shown in the field so the player sees it and can edit it.
            GetComponent<InputField>().text = GameDefine.GetUserName();
        }
    }
    void Update()
    {
        // Nothing is pending, so both the send and the field refresh are skipped.
        if (mSendNameFlag == 0)
        {
            return;
        }
        // The flag is cleared only after SendName is called; while sending is not possible it
        // stays set and this branch is tried again next frame.
        if (SendMsg.mIsAbleSendMsg)
        {
            SendMsg.SendName();
            mSendNameFlag = 0;
        }
        // While a send is pending, the field is rewritten with the stored name every frame, so a
        // name set from code, such as by SetUserNewName, shows up in the field. The placeholder is
        // never written into it.
        if (GameDefine.GetUserName() != string.Empty && GameDefine.GetUserName() != "Unkown")
        {
            GetComponent<InputField>().text = GameDefine.GetUserName();
        }
    }
    /// <summary>
    /// Takes the field's text as the new name; an empty entry is ignored, leaving the stored name
    /// and the flag as they were.
    /// </summary>
    public void InputOver()
    {
        string pWord = GetComponent<InputField>().text;
        if (pWord != string.Empty)
        {
            GameDefine.SetUserName(pWord);
            mSendNameFlag = 1;
        }
    }
    /// <summary>
    /// Stores the list entry at mNameIndex, not the stored name, because the unqualified
    /// GetUserName here resolves to this class's static method. The flag then lets Update send it.
    /// </summary>
    static public void SetUserNewName()
    {
        GameDefine.SetUserName(GetUserName());
        mSendNameFlag = 1;
    }
    static public void ChangeNameIndex()
    {
        // GetUserName indexes a 160-entry array with this value, so anything outside 0 to 159
        // would make it throw.
        mNameIndex = GameDefine.GetRandNum(0, 160);
    }
    /// <summary>
    /// Rebuilds the whole name array on every call, logs each entry, and returns the entry at
    /// mNameIndex. For example, with mNameIndex 3 it returns the fourth entry.
    /// </summary>
    static public string GetUserName()
    {
        int iNum = 160;
        string[] pNameLibForeign = new string[iNum];
        pNameLibForeign[0] = "Jack";
        pNameLibForeign[1] = "Tony";
        pNameLibForeign[2] = "Tom";
        pNameLibForeign[3] = "Smith";
        pNameLibForeign[4] = "Wilson";
        pNameLibForeign[5] = "Mbappé";
        pNameLibForeign[6] = "James";
        pNameLibForeign[7] = "Leon";
        pNameLibForeign[8] = "Benson";
        pNameLibForeign[9] = "Bruce";
        pNameLibForeign[10] = "Charles";
        pNameLibForeign[11] = "Wesley";
        pNameLibForeign[12] = "Andrew";
        pNameLibForeign[13] = "Kenny";
        pNameLibForeign[14] = "Evan";
        pNameLibForeign[15] = "Nick";
        pNameLibForeign[16] = "Jason";
        pNameLibForeign[17] = "Carl";
        pNameLibForeign[18] = "Kevin";
        pNameLibForeign[19] = "Tokyo";
        pNameLibForeign[20] = "Barry";
        pNameLibForeign[21] = "Albert";
        pNameLibForeign[22] = "Paul";
        pNameLibForeign[23] = "Denny";
        pNameLibForeign[24] = "Abraham";
        pNameLibForeign[25] = "Abel";
        pNameLibForeign[26] = "Ben";
        pNameLibForeign[27] = "Bill";
        pNameLibForeign[28] = "Peter";
        pNameLibForeign[29] = "Johnny";
        pNameLibForeign[30] = "Martin";
        pNameLibForeign[31] = "Walker";
        pNameLibForeign[32] = "Hong Kong";
        pNameLibForeign[33] = "Allen";
        pNameLibForeign[34] = "Taylor";
        pNameLibForeign[35] = "King";
        pNameLibForeign[36] = "Davis";
        pNameLibForeign[37] = "Johnson";
        pNameLibForeign[38] = "Lee";
        pNameLibForeign[39] = "Jackson";
        pNameLibForeign[40] = "Moore";
        pNameLibForeign[41] = "Young";
        pNameLibForeign[42] = "Harris";
        pNameLibForeign[43] = "Ward";
        pNameLibForeign[44] = "Bishop";
        pNameLibForeign[45] = "Cruz";
        pNameLibForeign[46] = "Beckenbauer";
        pNameLibForeign[47] = "Grant";
        pNameLibForeign[48] = "West";
        pNameLibForeign[49] = "Alexander";
        pNameLibForeign[50] = "Scott";
        pNameLibForeign[51] = "Carroll";
        pNameLibForeign[52] = "Rupert";
        pNameLibForeign[53] = "Powell";
        pNameLibForeign[54] = "Hunter";
        pNameLibForeign[55] = "Campbell";
        pNameLibForeign[56] = "Porter";
        pNameLibForeign[57] = "Phillips";
        pNameLibForeign[58] = "Henry";
        pNameLibForeign[59] = "Baker";
        pNameLibForeign[60] = "Oliver";
        pNameLibForeign[61] = "Peterson";
        pNameLibForeign[62] = "Gordon";
        pNameLibForeign[63] = "Carlos";
        pNameLibForeign[64] = "Ray";
        pNameLibForeign[65] = "Sydney";
        pNameLibForeign[66] = "Knight";
        pNameLibForeign[67] = "Franklin";
        pNameLibForeign[68] = "Howard";
        pNameLibForeign[69] = "Murray";
        pNameLibForeign[70] = "Ross";
        pNameLibForeign[71] = "Ford";
        pNameLibForeign[72] = "Rome";
        pNameLibForeign[73] = "Mitchell";
        pNameLibForeign[74] = "Totti";
        pNameLibForeign[75] = "Villa";
        pNameLibForeign[76] = "Russell";
        pNameLibForeign[77] = "Lawrence";
        pNameLibForeign[78] = "Ethan";
        pNameLibForeign[79] = "Armstrong";
        pNameLibForeign[80] = "Bryant";
        pNameLibForeign[81] = "Andy";
        pNameLibForeign[82] = "Mason";
        pNameLibForeign[83] = "Spencer";
        pNameLibForeign[84] = "Willianmson";
        pNameLibForeign[85] = "Carlos";
        pNameLibForeign[86] = "Ellis";
        pNameLibForeign[87] = "Washington";
        pNameLibForeign[88] = "Jordan";
        pNameLibForeign[89] = "Payne";
        pNameLibForeign[90] = "Riley";
        pNameLibForeign[91] = "Parker";
        pNameLibForeign[92] = "Bradley";
        pNameLibForeign[93] = "Noah";
        pNameLibForeign[94] = "Morris";
        pNameLibForeign[95] = "Reed";
        pNameLibForeign[96] = "Figo";
        pNameLibForeign[97] = "Elliott";
        pNameLibForeign[98] = "Wallace";
        pNameLibForeign[99] = "Torres";
        pNameLibForeign[100] = "Stewart";
        pNameLibForeign[101] = "Arnold";
        pNameLibForeign[102] = "Ballack";
        pNameLibForeign[103] = "Ferdinand";
        pNameLibForeign[104] = "Keith";
        pNameLibForeign[105] = "Maynard";
        pNameLibForeign[106] = "Walter";
        pNameLibForeign[107] = "Frank";
        pNameLibForeign[108] = "Francis";
        pNameLibForeign[109] = "Klein";
        pNameLibForeign[110] = "Regan";
        pNameLibForeign[111] = "Piero";
        pNameLibForeign[112] = "David";
        pNameLibForeign[113] = "Brooklyn";
        pNameLibForeign[114] = "Reeves";
        pNameLibForeign[115] = "Maxwell";
        pNameLibForeign[116] = "Barton";
        pNameLibForeign[117] = "Van Persie";
        pNameLibForeign[118] = "Cameron";
        pNameLibForeign[119] = "Berlin";
        pNameLibForeign[120] = "Ronaldo";
        pNameLibForeign[121] = "Beckham";
        pNameLibForeign[122] = "Gilardino";
        pNameLibForeign[123] = "Klose";
        pNameLibForeign[124] = "Shevchenko";
        pNameLibForeign[125] = "Raul";
        pNameLibForeign[126] = "Ronaldinho";
        pNameLibForeign[127] = "Zidane";
        pNameLibForeign[128] = "Kaka";
        pNameLibForeign[129] = "Owen";
        pNameLibForeign[130] = "Messi";
        pNameLibForeign[131] = "Cannavaro";
        pNameLibForeign[132] = "Pirlo";
        pNameLibForeign[133] = "Gerrard";
        pNameLibForeign[134] = "Drogba";
        pNameLibForeign[135] = "Robben";
        pNameLibForeign[136] = "Crespo";
        pNameLibForeign[137] = "Pele";
        pNameLibForeign[138] = "Lampard";
        pNameLibForeign[139] = "Buffon";
        pNameLibForeign[140] = "Ewan";
        pNameLibForeign[141] = "Orlando";
        pNameLibForeign[142] = "Will Smith";
        pNameLibForeign[143] = "Leonardo";
        pNameLibForeign[144] = "Jude Law";
        pNameLibForeign[145] = "Hilton";
        pNameLibForeign[146] = "Paris";
        pNameLibForeign[147] = "Li Lei";
        pNameLibForeign[148] = "Lady";
        pNameLibForeign[149] = "Mr God";
        pNameLibForeign[150] = "San Francisco";
        pNameLibForeign[151] = "Seattle";
        pNameLibForeign[152] = "Los Angeles";
        pNameLibForeign[153] = "Houston";
        pNameLibForeign[154] = "Chicago";
        pNameLibForeign[155] = "Toronto";
        pNameLibForeign[156] = "New York";
        pNameLibForeign[157] = "Sao Paulo";
        pNameLibForeign[158] = "London";
        pNameLibForeign[159] = "Barcelona";
				for(int i = 0; i < iNum; i++)
				{
						Debug.Log(pNameLibForeign[i]);
				}
        return pNameLibForeign[mNameIndex];
    }
}
