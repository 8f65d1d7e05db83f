/*
 * Runs a pause and settings menu as a state machine keyed by settingnowstate, with one window per
 * state: a three-row pause window, a volume window, a key and button binding window, and a
 * title-side window with volume, fullscreen and a no_continue_enabled toggle, whose binding page
 * reuses the same panel. Unity never calls run, so the owner must call openmenu to freeze
 * Time.timeScale and choose the first window, then call run on each step. run hands control to
 * settings, which draws the active window, reads the key values held on the ud_god object and
 * edits the user data stored there. cursornum and setgrd are shared by every window and reset on
 * each window change, and setgrd holds most inputs back for 0.1 s of unscaled time. closemenu and
 * the exit states save through ud_god and restore the time scale.
 */
using UnityEngine;

public class ud_pausemenu : MonoBehaviour
{
    /// <summary>
    /// Scene object named "god". It supplies the per-step key values (keyup, keyright, keyz, keyx,
    /// keyc), the saved user data under myData._iUser, and the save call.
    /// </summary>
    private ud_god godde;

    /// <summary>
    /// Panel for state 1. closemenu hides it along with the other three.
    /// </summary>
    public GameObject setgamen;

    /// <summary>
    /// Row markers for state 1. On each step only the element at cursornum is active, and the
    /// cursor wraps over rows 0 to 2 whatever this array's length.
    /// </summary>
    public GameObject[] nowcursors_gamen1;

    /// <summary>
    /// Panel for state 2, the volume window.
    /// </summary>
    public GameObject setgamen2;

    /// <summary>
    /// Row markers for state 2. The cursor there wraps over 0 to 3.
    /// </summary>
    public GameObject[] nowcursors_gamen2;

    /// <summary>
    /// Panel shared by states 3 and 5; both binding windows draw on it.
    /// </summary>
    public GameObject setgamen3;

    /// <summary>
    /// Row markers shared by states 3 and 5, rows 0 to 5.
    /// </summary>
    public GameObject[] nowcursors_gamen3;

    /// <summary>
    /// Panel for state 4.
    /// </summary>
    public GameObject setgamen4;

    /// <summary>
    /// Row markers for state 4, rows 0 to 5. Row 4 is skipped while godde.seihin_ba_n is false.
    /// </summary>
    public GameObject[] nowcursors_gamen4;

    /// <summary>
    /// Index 0 shows sound volume and index 1 shows music volume, each as a whole percent from 0 to
    /// 100.
    /// </summary>
    public numberss[] setgamen_num;

    /// <summary>
    /// Slots 0 to 2 hold bound key names, 3 to 5 bound button numbers, 6 and 7 the yokohanten and
    /// tatehanten modes, 8 fullscreen and 9 no_continue_enabled. States 3, 4 and 5 index up to 9,
    /// so all ten must exist.
    /// </summary>
    public TextMesh[] setgamen_tx;

    /// <summary>
    /// While true, run does nothing: no window is drawn and setgrd stops growing.
    /// </summary>
    public bool settingNG;

    /// <summary>
    /// Seconds of unscaled time spent in the current window. It is reset to 0 on every window
    /// change and grown by settings on each call.
    /// </summary>
    public float setgrd;

    /// <summary>
    /// Selected row of the current window. Each window wraps it over its own row count.
    /// </summary>
    private int cursornum;

    /// <summary>
    /// 0 means closed and 1 to 5 pick a window in settings. 10, 50 and 114514 each hide the first
    /// panel, restore the time scale and save.
    /// </summary>
    public int settingnowstate;

    /// <summary>
    /// This class only ever plays index 1, so the array needs at least two entries.
    /// </summary>
    public AudioSource[] aud;

    /// <summary>
    /// GameObject.Find returns null when no object named "god" exists, and the GetComponent call
    /// then throws, so that object must be in the scene when this one starts.
    /// </summary>
    private void Start()
    {
        godde = GameObject.Find("god").GetComponent<ud_god>();
    }

    /// <summary>
    /// All menu drawing and input go through settings from here. Each call advances the menu by one
    /// step.
    /// </summary>
    public void run()
    {
        if (!settingNG)
        {
            settings();
        }
    }

    /// <summary>
    /// Starts the menu at window maisuu: 1 by default opens the pause window, and 4 opens the
    /// title-side window. A time scale of 0 stops scaled time, which is why setgrd is measured in
    /// unscaled time. Zeroing setgrd makes gated inputs wait 0.1 s after opening.
    /// </summary>
    public void openmenu(int maisuu = 1)
    {
        cursornum = 0;
        setgrd = 0f;
        settingnowstate = maisuu;
        Time.timeScale = 0f;
    }

    /// <summary>
    /// Saves through ud_god first, then hides all four panels, resets state, cursor and timer, and
    /// resumes time at scale 1. It is reached from keyc on windows 1 and 4 and from row 5 of window
    /// 4.
    /// </summary>
    public void closemenu()
    {
        godde.lets_data_save(false);
        setgamen.SetActive(false);
        setgamen2.SetActive(false);
        setgamen3.SetActive(false);
        setgamen4.SetActive(false);
        settingnowstate = 0;
        cursornum = 0;
        setgrd = 0f;
        Time.timeScale = 1f;
    }

    /// <summary>
    /// Pause window with rows 0 to 2. Row 0 resumes the game and saves, row 1 opens the volume
    /// window, and row 2 moves to state 50. Cursor moves and selections only count while
    /// godde.keyright is zero or more. The separate check at the end needs keyright below zero.
    /// </summary>
    private void window_1_pausemenu()
    {
        setgamen.SetActive(true);
        // Shows only the marker for the current row. This runs before the cursor moves, so a move
        // appears on the next call.
        for (int i = 0; i < nowcursors_gamen1.Length; i++)
        {
            if (i != cursornum)
            {
                nowcursors_gamen1[i].SetActive(false);
            }

            if (i == cursornum)
            {
                nowcursors_gamen1[i].SetActive(true);
            }
        }

        if (godde.keyright >= 0)
        {
            // A keyup of -1 moves down a row and 1 moves up, wrapping: down from 2 goes to 0, and
            // up from 0 goes to 2.
            if (godde.keyup == -1)
            {
                cursornum++;
                if (cursornum > 2)
                {
                    cursornum = 0;
                }
            }

            if (godde.keyup == 1)
            {
                cursornum--;
                if (cursornum < 0)
                {
                    cursornum = 2;
                }
            }

            // A keyz of 1 acts on the selected row at once, with no setgrd check.
            if (godde.keyz == 1)
            {
                if (cursornum == 0)
                {
                    setgamen.SetActive(false);
                    Time.timeScale = 1f;
                    settingnowstate = 0;
                    godde.lets_data_save(false);
                }

                // Switches to the volume window with its cursor on row 0. settings tests state 2
                // right after state 1, so window_2_sevol runs in this same call, and the zeroed
                // setgrd holds back its gated inputs.
                if (cursornum == 1)
                {
                    settingnowstate = 2;
                    cursornum = 0;
                    setgrd = 0f;
                }

                // settings handles state 50 later in this same call: it hides the panel, resumes
                // time and saves.
                if (cursornum == 2)
                {
                    settingnowstate = 50;
                }
            }

            // A keyc of 1, after 0.1 s in this window, closes the whole menu.
            if (godde.keyc == 1 && setgrd > 0.1f)
            {
                closemenu();
            }
        }

        // With keyz, keyx and keyc all above 0 and keyright below 0, the state becomes 114514.
        // settings treats that state later in this same call the same way as state 50.
        if (godde.keyz > 0 && godde.keyx > 0 && godde.keyc > 0 && godde.keyright < 0)
        {
            settingnowstate = 114514;
        }
    }

    /// <summary>
    /// Volume window with rows 0 to 3: row 0 is sound volume, row 1 music volume, row 2 opens key
    /// binding (state 3), and row 3 returns to the pause window. Going back by row 3 or by keyc
    /// restores state 1 with the cursor on row 1, the row that opened this window.
    /// </summary>
    private void window_2_sevol()
    {
        setgamen2.SetActive(true);
        for (int i = 0; i < nowcursors_gamen2.Length; i++)
        {
            if (i != cursornum)
            {
                nowcursors_gamen2[i].SetActive(false);
            }

            if (i == cursornum)
            {
                nowcursors_gamen2[i].SetActive(true);
            }
        }

        // The cursor wraps over 0 to 3. Cursor movement has no setgrd gate.
        if (godde.keyup == -1)
        {
            cursornum++;
            if (cursornum > 3)
            {
                cursornum = 0;
            }
        }

        if (godde.keyup == 1)
        {
            cursornum--;
            if (cursornum < 0)
            {
                cursornum = 3;
            }
        }

        // Holding right or left changes the volume by 0.5 per second of unscaled time, so a full
        // sweep from 0 to 1 takes two seconds. Each call adds its own frame time.
        if (cursornum == 0)
        {
            if (godde.keyright > 0 && setgrd > 0.1f)
            {
                godde.myData._iUser.sound_snd_vol += Time.unscaledDeltaTime * 0.5f;
                // Play restarts the clip if it is already playing, so holding a direction restarts
                // the sound on every call.
                soundnarasu(1);
            }

            if (godde.keyright < 0 && setgrd > 0.1f)
            {
                godde.myData._iUser.sound_snd_vol -= Time.unscaledDeltaTime * 0.5f;
                soundnarasu(1);
            }
        }

        if (cursornum == 1)
        {
            if (godde.keyright > 0 && setgrd > 0.1f)
            {
                godde.myData._iUser.music_snd_vol += Time.unscaledDeltaTime * 0.5f;
                soundnarasu(1);
            }

            if (godde.keyright < 0 && setgrd > 0.1f)
            {
                godde.myData._iUser.music_snd_vol -= Time.unscaledDeltaTime * 0.5f;
                soundnarasu(1);
            }
        }

        // Clamps both volumes to the range 0 to 1 on every call, then shows them as percents
        // truncated toward zero. For example, 0.755 shows 75, and a value pushed to 1.02 is
        // clamped to 1 and shows 100.
        godde.myData._iUser.sound_snd_vol = Mathf.Clamp01(godde.myData._iUser.sound_snd_vol);
        godde.myData._iUser.music_snd_vol = Mathf.Clamp01(godde.myData._iUser.music_snd_vol);
        setgamen_num[0].allnum = (int)(godde.myData._iUser.sound_snd_vol * 100f);
        setgamen_num[1].allnum = (int)(godde.myData._iUser.music_snd_vol * 100f);
        // Row 2 opens key binding with the cursor on row 0. State 3 is tested after state 2 in
        // settings, so window_3_keyconfig also runs in this call, with setgrd at 0.
        if (godde.keyz == 1 && cursornum == 2)
        {
            settingnowstate = 3;
            cursornum = 0;
            setgrd = 0f;
        }

        // Row 3 with keyz, after the gate, returns to state 1. settings has already passed its
        // state-1 test, so the pause window draws on the next call.
        if (godde.keyz == 1 && setgrd > 0.1f)
        {
            if (cursornum == 3)
            {
                settingnowstate = 1;
                cursornum = 1;
                setgamen2.SetActive(false);
                setgrd = 0f;
            }
        }

        // keyc, after the gate, goes back the same way from any row.
        if (godde.keyc == 1 && setgrd > 0.1f)
        {
            settingnowstate = 1;
            cursornum = 1;
            setgamen2.SetActive(false);
            setgrd = 0f;
        }
    }

    /// <summary>
    /// Key binding window opened from the volume window, with rows 0 to 5. Rows 0 to 2 each bind a
    /// key and a button, rows 3 and 4 cycle yokohanten and tatehanten, and row 5 returns to state 2
    /// with the cursor on row 2.
    /// </summary>
    private void window_3_keyconfig()
    {
        setgamen3.SetActive(true);
        for (int i = 0; i < nowcursors_gamen3.Length; i++)
        {
            if (i != cursornum)
            {
                nowcursors_gamen3[i].SetActive(false);
            }

            if (i == cursornum)
            {
                nowcursors_gamen3[i].SetActive(true);
            }
        }

        // The cursor wraps over 0 to 5.
        if (godde.keyup == -1)
        {
            cursornum++;
            if (cursornum > 5)
            {
                cursornum = 0;
            }
        }

        if (godde.keyup == 1)
        {
            cursornum--;
            if (cursornum < 0)
            {
                cursornum = 5;
            }
        }

        // On rows 0 to 2, a listed key pressed after the gate becomes that row's key name, and a
        // Fire button becomes its button number; both in one frame set both. Each checker is
        // called twice, and both calls agree because the down state holds for the whole frame.
        if (cursornum == 0)
        {
            if (checkanykey() != string.Empty && setgrd > 0.1f)
            {
                soundnarasu(1);
                godde.myData._iUser.keyzstr[0] = checkanykey();
            }

            if (checkanyjoybutton() != -1 && setgrd > 0.1f)
            {
                soundnarasu(1);
                godde.myData._iUser.keyznum[0] = checkanyjoybutton();
            }
        }

        if (cursornum == 1)
        {
            if (checkanykey() != string.Empty && setgrd > 0.1f)
            {
                soundnarasu(1);
                godde.myData._iUser.keyzstr[1] = checkanykey();
            }

            if (checkanyjoybutton() != -1 && setgrd > 0.1f)
            {
                soundnarasu(1);
                godde.myData._iUser.keyznum[1] = checkanyjoybutton();
            }
        }

        if (cursornum == 2)
        {
            if (checkanykey() != string.Empty && setgrd > 0.1f)
            {
                soundnarasu(1);
                godde.myData._iUser.keyzstr[2] = checkanykey();
            }

            if (checkanyjoybutton() != -1 && setgrd > 0.1f)
            {
                soundnarasu(1);
                godde.myData._iUser.keyznum[2] = checkanyjoybutton();
            }
        }

        // Right steps yokohanten from 1 to -1, -1 to 0 and 0 to 1, and left steps it the other
        // way, from 1 to 0, 0 to -1 and -1 to 1. Both switches leave any other value alone.
        if (cursornum == 3)
        {
            if (godde.keyright == 1 && setgrd > 0.1f)
            {
                soundnarasu(1);
                switch (godde.myData._iUser.yokohanten)
                {
                    case 1:
                        godde.myData._iUser.yokohanten = -1;
                        break;
                    case -1:
                        godde.myData._iUser.yokohanten = 0;
                        break;
                    case 0:
                        godde.myData._iUser.yokohanten = 1;
                        break;
                }
            }

            if (godde.keyright == -1 && setgrd > 0.1f)
            {
                soundnarasu(1);
                switch (godde.myData._iUser.yokohanten)
                {
                    case 1:
                        godde.myData._iUser.yokohanten = 0;
                        break;
                    case 0:
                        godde.myData._iUser.yokohanten = -1;
                        break;
                    case -1:
                        godde.myData._iUser.yokohanten = 1;
                        break;
                }
            }
        }

        // Same cycle for tatehanten.
        if (cursornum == 4)
        {
            if (godde.keyright == 1 && setgrd > 0.1f)
            {
                soundnarasu(1);
                switch (godde.myData._iUser.tatehanten)
                {
                    case 1:
                        godde.myData._iUser.tatehanten = -1;
                        break;
                    case -1:
                        godde.myData._iUser.tatehanten = 0;
                        break;
                    case 0:
                        godde.myData._iUser.tatehanten = 1;
                        break;
                }
            }

            if (godde.keyright == -1 && setgrd > 0.1f)
            {
                soundnarasu(1);
                switch (godde.myData._iUser.tatehanten)
                {
                    case 1:
                        godde.myData._iUser.tatehanten = 0;
                        break;
                    case 0:
                        godde.myData._iUser.tatehanten = -1;
                        break;
                    case -1:
                        godde.myData._iUser.tatehanten = 1;
                        break;
                }
            }
        }

        // Labels are refreshed from the saved data after the inputs above, so a new binding shows
        // in the same call.
        setgamen_tx[0].text = godde.myData._iUser.keyzstr[0];
        setgamen_tx[1].text = godde.myData._iUser.keyzstr[1];
        setgamen_tx[2].text = godde.myData._iUser.keyzstr[2];
        setgamen_tx[3].text = godde.myData._iUser.keyznum[0].ToString();
        setgamen_tx[4].text = godde.myData._iUser.keyznum[1].ToString();
        setgamen_tx[5].text = godde.myData._iUser.keyznum[2].ToString();
        // The values 1, -1 and 0 show NORMAL, REVERSE and DISABLE. Any other value leaves the
        // previous text in slot 6, and the same holds for slot 7 below.
        if (godde.myData._iUser.yokohanten == 1)
        {
            setgamen_tx[6].text = "NORMAL";
        }

        if (godde.myData._iUser.yokohanten == -1)
        {
            setgamen_tx[6].text = "REVERSE";
        }

        if (godde.myData._iUser.yokohanten == 0)
        {
            setgamen_tx[6].text = "DISABLE";
        }

        if (godde.myData._iUser.tatehanten == 1)
        {
            setgamen_tx[7].text = "NORMAL";
        }

        if (godde.myData._iUser.tatehanten == -1)
        {
            setgamen_tx[7].text = "REVERSE";
        }

        if (godde.myData._iUser.tatehanten == 0)
        {
            setgamen_tx[7].text = "DISABLE";
        }

        // Only row 5 leaves. keyz does so at once, while keyc also needs the gate, unlike the
        // volume window where keyc works from any row.
        if (godde.keyz == 1 && cursornum == 5)
        {
            settingnowstate = 2;
            cursornum = 2;
            setgamen3.SetActive(false);
            setgrd = 0f;
        }

        if (godde.keyc == 1 && cursornum == 5 && setgrd > 0.1f)
        {
            settingnowstate = 2;
            cursornum = 2;
            setgamen3.SetActive(false);
            setgrd = 0f;
        }
    }

    /// <summary>
    /// Title-side window with rows 0 to 5: sound volume, music volume, key binding (state 5),
    /// fullscreen, the no_continue_enabled toggle, and a close row. Row 4 is skipped and shown OFF
    /// while godde.seihin_ba_n is false. Both the close row and keyc call closemenu, so leaving
    /// saves and resumes time.
    /// </summary>
    private void window_4_titlemenu()
    {
        // Labels are set here and again after the inputs below, so the second pass shows this
        // call's changes.
        setgamen_tx[8].text = "OFF";
        setgamen_tx[9].text = "ON";
        if (godde.myData._iUser.no_continue_enabled)
        {
            setgamen_tx[9].text = "OFF";
        }

        setgamen4.SetActive(true);
        if (!godde.seihin_ba_n)
        {
            setgamen_tx[9].text = "OFF";
        }

        for (int i = 0; i < nowcursors_gamen4.Length; i++)
        {
            if (i != cursornum)
            {
                nowcursors_gamen4[i].SetActive(false);
            }

            if (i == cursornum)
            {
                nowcursors_gamen4[i].SetActive(true);
            }
        }

        // With seihin_ba_n false, moving down from row 3 lands on 4 and is bumped to 5, and moving
        // up from 5 lands on 4 and is bumped to 3. The wrap test runs after the bump, so down from
        // 5 still wraps to 0.
        if (godde.keyup == -1)
        {
            cursornum++;
            if (cursornum == 4 && !godde.seihin_ba_n)
            {
                cursornum = 5;
            }

            if (cursornum > 5)
            {
                cursornum = 0;
            }
        }

        if (godde.keyup == 1)
        {
            cursornum--;
            if (cursornum == 4 && !godde.seihin_ba_n)
            {
                cursornum = 3;
            }

            if (cursornum < 0)
            {
                cursornum = 5;
            }
        }

        // Same volume rows as the volume window: 0.5 per second while held, then clamped and shown
        // as a percent.
        if (cursornum == 0)
        {
            if (godde.keyright > 0 && setgrd > 0.1f)
            {
                godde.myData._iUser.sound_snd_vol += Time.unscaledDeltaTime * 0.5f;
                soundnarasu(1);
            }

            if (godde.keyright < 0 && setgrd > 0.1f)
            {
                godde.myData._iUser.sound_snd_vol -= Time.unscaledDeltaTime * 0.5f;
                soundnarasu(1);
            }
        }

        if (cursornum == 1)
        {
            if (godde.keyright > 0 && setgrd > 0.1f)
            {
                godde.myData._iUser.music_snd_vol += Time.unscaledDeltaTime * 0.5f;
                soundnarasu(1);
            }

            if (godde.keyright < 0 && setgrd > 0.1f)
            {
                godde.myData._iUser.music_snd_vol -= Time.unscaledDeltaTime * 0.5f;
                soundnarasu(1);
            }
        }

        godde.myData._iUser.sound_snd_vol = Mathf.Clamp01(godde.myData._iUser.sound_snd_vol);
        godde.myData._iUser.music_snd_vol = Mathf.Clamp01(godde.myData._iUser.music_snd_vol);
        setgamen_num[0].allnum = (int)(godde.myData._iUser.sound_snd_vol * 100f);
        setgamen_num[1].allnum = (int)(godde.myData._iUser.music_snd_vol * 100f);
        // Opens the title binding window with cursor 0. State 5 is tested after state 4 in
        // settings, so that window runs in this same call.
        if (cursornum == 2 && godde.keyz == 1)
        {
            settingnowstate = 5;
            cursornum = 0;
            setgrd = 0f;
        }

        // A keyright of 1 or -1 each flips Screen.fullScreen, so both directions do the same.
        if (cursornum == 3)
        {
            if (godde.keyright == 1 && setgrd > 0.1f)
            {
                Screen.fullScreen = !Screen.fullScreen;
                soundnarasu(1);
            }

            if (godde.keyright == -1 && setgrd > 0.1f)
            {
                Screen.fullScreen = !Screen.fullScreen;
                soundnarasu(1);
            }
        }

        // Row 4 toggles no_continue_enabled the same way. The cursor only reaches this row while
        // seihin_ba_n is true.
        if (cursornum == 4)
        {
            if (godde.keyright == 1 && setgrd > 0.1f)
            {
                godde.myData._iUser.no_continue_enabled = !godde.myData._iUser.no_continue_enabled;
                soundnarasu(1);
            }

            if (godde.keyright == -1 && setgrd > 0.1f)
            {
                godde.myData._iUser.no_continue_enabled = !godde.myData._iUser.no_continue_enabled;
                soundnarasu(1);
            }
        }

        if (cursornum == 5 && godde.keyz == 1 && setgrd > 0.1f)
        {
            closemenu();
        }

        if (godde.keyc == 1 && setgrd > 0.1f)
        {
            closemenu();
        }

        // Slot 8 shows ON or OFF from Screen.fullScreen as read at this point.
        setgamen_tx[8].text = "OFF";
        if (Screen.fullScreen)
        {
            setgamen_tx[8].text = "ON";
        }

        // Slot 9 shows ON when no_continue_enabled is false and OFF when it is true. A false
        // seihin_ba_n forces OFF either way.
        setgamen_tx[9].text = "ON";
        if (godde.myData._iUser.no_continue_enabled)
        {
            setgamen_tx[9].text = "OFF";
        }

        if (!godde.seihin_ba_n)
        {
            setgamen_tx[9].text = "OFF";
        }
    }

    /// <summary>
    /// Binding window for the title-side menu. It uses the same panel, markers, labels and row
    /// rules as window_3_keyconfig, but returns to state 4 with the cursor on row 2.
    /// </summary>
    private void window_5_title_keyconfig()
    {
        setgamen3.SetActive(true);
        for (int i = 0; i < nowcursors_gamen3.Length; i++)
        {
            if (i != cursornum)
            {
                nowcursors_gamen3[i].SetActive(false);
            }

            if (i == cursornum)
            {
                nowcursors_gamen3[i].SetActive(true);
            }
        }

        if (godde.keyup == -1)
        {
            cursornum++;
            if (cursornum > 5)
            {
                cursornum = 0;
            }
        }

        if (godde.keyup == 1)
        {
            cursornum--;
            if (cursornum < 0)
            {
                cursornum = 5;
            }
        }

        // Writes the same keyzstr and keyznum slots as window_3_keyconfig, so both windows edit
        // one set of bindings.
        if (cursornum == 0)
        {
            if (checkanykey() != string.Empty && setgrd > 0.1f)
            {
                soundnarasu(1);
                godde.myData._iUser.keyzstr[0] = checkanykey();
            }

            if (checkanyjoybutton() != -1 && setgrd > 0.1f)
            {
                soundnarasu(1);
                godde.myData._iUser.keyznum[0] = checkanyjoybutton();
            }
        }

        if (cursornum == 1)
        {
            if (checkanykey() != string.Empty && setgrd > 0.1f)
            {
                soundnarasu(1);
                godde.myData._iUser.keyzstr[1] = checkanykey();
            }

            if (checkanyjoybutton() != -1 && setgrd > 0.1f)
            {
                soundnarasu(1);
                godde.myData._iUser.keyznum[1] = checkanyjoybutton();
            }
        }

        if (cursornum == 2)
        {
            if (checkanykey() != string.Empty && setgrd > 0.1f)
            {
                soundnarasu(1);
                godde.myData._iUser.keyzstr[2] = checkanykey();
            }

            if (checkanyjoybutton() != -1 && setgrd > 0.1f)
            {
                soundnarasu(1);
                godde.myData._iUser.keyznum[2] = checkanyjoybutton();
            }
        }

        if (cursornum == 3)
        {
            if (godde.keyright == 1 && setgrd > 0.1f)
            {
                soundnarasu(1);
                switch (godde.myData._iUser.yokohanten)
                {
                    case 1:
                        godde.myData._iUser.yokohanten = -1;
                        break;
                    case -1:
                        godde.myData._iUser.yokohanten = 0;
                        break;
                    case 0:
                        godde.myData._iUser.yokohanten = 1;
                        break;
                }
            }

            if (godde.keyright == -1 && setgrd > 0.1f)
            {
                soundnarasu(1);
                switch (godde.myData._iUser.yokohanten)
                {
                    case 1:
                        godde.myData._iUser.yokohanten = 0;
                        break;
                    case 0:
                        godde.myData._iUser.yokohanten = -1;
                        break;
                    case -1:
                        godde.myData._iUser.yokohanten = 1;
                        break;
                }
            }
        }

        if (cursornum == 4)
        {
            if (godde.keyright == 1 && setgrd > 0.1f)
            {
                soundnarasu(1);
                switch (godde.myData._iUser.tatehanten)
                {
                    case 1:
                        godde.myData._iUser.tatehanten = -1;
                        break;
                    case -1:
                        godde.myData._iUser.tatehanten = 0;
                        break;
                    case 0:
                        godde.myData._iUser.tatehanten = 1;
                        break;
                }
            }

            if (godde.keyright == -1 && setgrd > 0.1f)
            {
                soundnarasu(1);
                switch (godde.myData._iUser.tatehanten)
                {
                    case 1:
                        godde.myData._iUser.tatehanten = 0;
                        break;
                    case 0:
                        godde.myData._iUser.tatehanten = -1;
                        break;
                    case -1:
                        godde.myData._iUser.tatehanten = 1;
                        break;
                }
            }
        }

        setgamen_tx[0].text = godde.myData._iUser.keyzstr[0];
        setgamen_tx[1].text = godde.myData._iUser.keyzstr[1];
        setgamen_tx[2].text = godde.myData._iUser.keyzstr[2];
        setgamen_tx[3].text = godde.myData._iUser.keyznum[0].ToString();
        setgamen_tx[4].text = godde.myData._iUser.keyznum[1].ToString();
        setgamen_tx[5].text = godde.myData._iUser.keyznum[2].ToString();
        if (godde.myData._iUser.yokohanten == 1)
        {
            setgamen_tx[6].text = "NORMAL";
        }

        if (godde.myData._iUser.yokohanten == -1)
        {
            setgamen_tx[6].text = "REVERSE";
        }

        if (godde.myData._iUser.yokohanten == 0)
        {
            setgamen_tx[6].text = "DISABLE";
        }

        if (godde.myData._iUser.tatehanten == 1)
        {
            setgamen_tx[7].text = "NORMAL";
        }

        if (godde.myData._iUser.tatehanten == -1)
        {
            setgamen_tx[7].text = "REVERSE";
        }

        if (godde.myData._iUser.tatehanten == 0)
        {
            setgamen_tx[7].text = "DISABLE";
        }

        // Back with confirm or cancel puts the cursor on row 2, key config.
        if (godde.keyz == 1 && cursornum == 5)
        {
            settingnowstate = 4;
            cursornum = 2;
            setgamen3.SetActive(false);
            setgrd = 0f;
        }

        if (godde.keyc == 1 && cursornum == 5 && setgrd > 0.1f)
        {
            settingnowstate = 4;
            cursornum = 2;
            setgamen3.SetActive(false);
            setgrd = 0f;
        }
    }

    /// <summary>
    /// The tests are separate ifs in ascending order. A move to a higher state runs the new window
    /// or exit state within the same call, while a move to a lower state waits for the next call. A
    /// state not listed here, such as 0, draws nothing but still advances setgrd.
    /// </summary>
    private void settings()
    {
        if (settingnowstate == 1)
        {
            window_1_pausemenu();
        }

        if (settingnowstate == 2)
        {
            window_2_sevol();
        }

        if (settingnowstate == 3)
        {
            window_3_keyconfig();
        }

        if (settingnowstate == 4)
        {
            window_4_titlemenu();
        }

        if (settingnowstate == 5)
        {
            window_5_title_keyconfig();
        }

        // None of these three states resets settingnowstate, so the same steps run again on each
        // later call while the state stays.
        if (settingnowstate == 10)
        {
            setgamen.SetActive(false);
            Time.timeScale = 1f;
            godde.lets_data_save(false);
        }

        if (settingnowstate == 50)
        {
            setgamen.SetActive(false);
            Time.timeScale = 1f;
            godde.lets_data_save(false);
        }

        if (settingnowstate == 114514)
        {
            setgamen.SetActive(false);
            Time.timeScale = 1f;
            godde.lets_data_save(false);
        }

        // Grows by unscaled time because Time.timeScale is 0 while the menu is open. It is added
        // after the window runs, so after a reset the first gated check sees one frame's time. At
        // 60 fps, about 0.0167 s a frame, the 0.1 s gate opens around the sixth or seventh call.
        setgrd += Time.unscaledDeltaTime;
    }

    /// <summary>
    /// Every call in this class passes 1.
    /// </summary>
    private void soundnarasu(int num)
    {
        aud[num].Play();
    }

    /// <summary>
    /// Returns the highest-numbered of the buttons Fire0 to Fire10 that went down this frame, or -1
    /// if none did. Later checks overwrite earlier ones, so Fire3 and Fire7 together give 7. Each
    /// name must be set up as a button in Unity's Input Manager, or GetButtonDown throws.
    /// </summary>
    private int checkanyjoybutton()
    {
        int result = -1;
        if (Input.GetButtonDown("Fire0"))
        {
            result = 0;
        }

        if (Input.GetButtonDown("Fire1"))
        {
            result = 1;
        }

        if (Input.GetButtonDown("Fire2"))
        {
            result = 2;
        }

        if (Input.GetButtonDown("Fire3"))
        {
            result = 3;
        }

        if (Input.GetButtonDown("Fire4"))
        {
            result = 4;
        }

        if (Input.GetButtonDown("Fire5"))
        {
            result = 5;
        }

        if (Input.GetButtonDown("Fire6"))
        {
            result = 6;
        }

        if (Input.GetButtonDown("Fire7"))
        {
            result = 7;
        }

        if (Input.GetButtonDown("Fire8"))
        {
            result = 8;
        }

        if (Input.GetButtonDown("Fire9"))
        {
            result = 9;
        }

        if (Input.GetButtonDown("Fire10"))
        {
            result = 10;
        }

        return result;
    }

    /// <summary>
    /// Returns a display name for a listed key that went down this frame, or an empty string if
    /// none did. When several go down together, the one tested last wins, so Z with left shift
    /// gives "left shift". Only listed keys can be bound; letters A, D, S and W are not among them.
    /// Keypad keys are named in brackets, such as "[5]", to set them apart from the number row.
    /// </summary>
    private string checkanykey()
    {
        string result = string.Empty;
        if (Input.GetKeyDown(KeyCode.B))
        {
            result = "b";
        }

        if (Input.GetKeyDown(KeyCode.C))
        {
            result = "c";
        }

        if (Input.GetKeyDown(KeyCode.E))
        {
            result = "e";
        }

        if (Input.GetKeyDown(KeyCode.F))
        {
            result = "f";
        }

        if (Input.GetKeyDown(KeyCode.G))
        {
            result = "g";
        }

        if (Input.GetKeyDown(KeyCode.H))
        {
            result = "h";
        }

        if (Input.GetKeyDown(KeyCode.I))
        {
            result = "i";
        }

        if (Input.GetKeyDown(KeyCode.J))
        {
            result = "j";
        }

        if (Input.GetKeyDown(KeyCode.K))
        {
            result = "k";
        }

        if (Input.GetKeyDown(KeyCode.L))
        {
            result = "l";
        }

        if (Input.GetKeyDown(KeyCode.M))
        {
            result = "m";
        }

        if (Input.GetKeyDown(KeyCode.N))
        {
            result = "n";
        }

        if (Input.GetKeyDown(KeyCode.O))
        {
            result = "o";
        }

        if (Input.GetKeyDown(KeyCode.P))
        {
            result = "p";
        }

        if (Input.GetKeyDown(KeyCode.Q))
        {
            result = "q";
        }

        if (Input.GetKeyDown(KeyCode.R))
        {
            result = "r";
        }

        if (Input.GetKeyDown(KeyCode.T))
        {
            result = "t";
        }

        if (Input.GetKeyDown(KeyCode.U))
        {
            result = "u";
        }

        if (Input.GetKeyDown(KeyCode.V))
        {
            result = "v";
        }

        if (Input.GetKeyDown(KeyCode.X))
        {
            result = "x";
        }

        if (Input.GetKeyDown(KeyCode.Y))
        {
            result = "y";
        }

        if (Input.GetKeyDown(KeyCode.Z))
        {
            result = "z";
        }

        if (Input.GetKeyDown(KeyCode.Semicolon))
        {
            result = ";";
        }

        if (Input.GetKeyDown(KeyCode.Colon))
        {
            result = ":";
        }

        if (Input.GetKeyDown(KeyCode.Comma))
        {
            result = ",";
        }

        if (Input.GetKeyDown(KeyCode.Period))
        {
            result = ".";
        }

        if (Input.GetKeyDown(KeyCode.Space))
        {
            result = "space";
        }

        if (Input.GetKeyDown(KeyCode.Alpha0))
        {
            result = "0";
        }

        if (Input.GetKeyDown(KeyCode.Alpha1))
        {
            result = "1";
        }

        if (Input.GetKeyDown(KeyCode.Alpha2))
        {
            result = "2";
        }

        if (Input.GetKeyDown(KeyCode.Alpha3))
        {
            result = "3";
        }

        if (Input.GetKeyDown(KeyCode.Alpha4))
        {
            result = "4";
        }

        if (Input.GetKeyDown(KeyCode.Alpha5))
        {
            result = "5";
        }

        if (Input.GetKeyDown(KeyCode.Alpha6))
        {
            result = "6";
        }

        if (Input.GetKeyDown(KeyCode.Alpha7))
        {
            result = "7";
        }

        if (Input.GetKeyDown(KeyCode.Alpha8))
        {
            result = "8";
        }

        if (Input.GetKeyDown(KeyCode.Alpha9))
        {
            result = "9";
        }

        if (Input.GetKeyDown(KeyCode.Keypad0))
        {
            result = "[0]";
        }

        if (Input.GetKeyDown(KeyCode.Keypad1))
        {
            result = "[1]";
        }

        if (Input.GetKeyDown(KeyCode.Keypad2))
        {
            result = "[2]";
        }

        if (Input.GetKeyDown(KeyCode.Keypad3))
        {
            result = "[3]";
        }

        if (Input.GetKeyDown(KeyCode.Keypad4))
        {
            result = "[4]";
        }

        if (Input.GetKeyDown(KeyCode.Keypad5))
        {
            result = "[5]";
        }

        if (Input.GetKeyDown(KeyCode.Keypad6))
        {
            result = "[6]";
        }

        if (Input.GetKeyDown(KeyCode.Keypad7))
        {
            result = "[7]";
        }

        if (Input.GetKeyDown(KeyCode.Keypad8))
        {
            result = "[8]";
        }

        if (Input.GetKeyDown(KeyCode.Keypad9))
        {
            result = "[9]";
        }

        if (Input.GetKeyDown(KeyCode.KeypadPeriod))
        {
            result = "[.]";
        }

        if (Input.GetKeyDown(KeyCode.KeypadPlus))
        {
            result = "[+]";
        }

        if (Input.GetKeyDown(KeyCode.KeypadMinus))
        {
            result = "[-]";
        }

        if (Input.GetKeyDown(KeyCode.KeypadMultiply))
        {
            result = "[*]";
        }

        if (Input.GetKeyDown(KeyCode.KeypadDivide))
        {
            result = "[/]";
        }

        if (Input.GetKeyDown(KeyCode.LeftAlt))
        {
            result = "left alt";
        }

        if (Input.GetKeyDown(KeyCode.RightAlt))
        {
            result = "right alt";
        }

        if (Input.GetKeyDown(KeyCode.LeftControl))
        {
            result = "left ctrl";
        }

        if (Input.GetKeyDown(KeyCode.RightControl))
        {
            result = "right ctrl";
        }

        if (Input.GetKeyDown(KeyCode.LeftShift))
        {
            result = "left shift";
        }

        if (Input.GetKeyDown(KeyCode.RightShift))
        {
            result = "right shift";
        }

        return result;
    }
}
