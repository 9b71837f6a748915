/*
 * Turns gamepad input into mouse clicks and key presses, rotates savestate copies, copies last-run
 * settings into a game's folder, and runs the incremental search over the View1 list. getJoypad
 * finds one XInput controller or DirectInput joystick; timer2_Tick polls it each tick, shifts the
 * old button state into CommonConfig.lastbuttons, and stores the new state in
 * CommonConfig.buttons. It then either sends cursor moves and clicks, sends arrow, Enter, Esc and
 * Tab keys, or reports a released button while a key is being assigned. The press counters such as
 * mouseLeftButtonDown and joypadMoveUp carry state between ticks. searchView finds the matches and
 * the matches around the selection; searchViewHere, searchViewNext and searchViewLast use that
 * result to select a row and show "n / total".
 */
using System;
using System.IO;
using System.Drawing;
using System.Windows.Forms;
using System.Management;
using Microsoft.Win32;
using System.Runtime.InteropServices;
using SharpDX.DirectInput;
using SharpDX.XInput;

namespace PS2Lunch
{
    public partial class Form1 : Form
    {
        /// <summary>
        /// Keeps a ten-deep history of a savestate as PS2LunchSavestateTemp.0 to .9 in the folder
        /// of vFullPath, with .0 the newest, then writes slots 1 to 9 back as numbered savestates
        /// next to the saved one. Any exception, such as a name whose number does not parse, ends
        /// the method silently, possibly after the temp copies were already made.
        /// </summary>
        private void savestateChanged(string vFullPath)
        {
            try
            {
                string nowDir = Path.GetDirectoryName(vFullPath);
                string[] fname = Directory.GetFiles(nowDir, "PS2LunchSavestateTemp.*");
                // Runs from high to low so each move goes into a slot that has just been freed; a
                // slot is shifted only while i is below the count of existing temp files. With .0,
                // .1 and .2 present, .2 goes to .3, then .1 to .2, then .0 to .1. At i = 8 the old
                // .9 is deleted first, which caps the history at ten files.
                for (int i = 8; i >= 0; i--)
                {
                    if (i < fname.Length)
                    {
                        // File.Move fails when the target exists, so the target slot is removed
                        // before the move.
                        if (File.Exists(nowDir + @"\PS2LunchSavestateTemp." + (i + 1).ToString()))
                        {
                            File.Delete(nowDir + @"\PS2LunchSavestateTemp." + (i + 1).ToString());
                        }
                        if (File.Exists(nowDir + @"\PS2LunchSavestateTemp." + i.ToString()))
                        {
                            File.Move(nowDir + @"\PS2LunchSavestateTemp." + i.ToString(),
                                      nowDir + @"\PS2LunchSavestateTemp." + (i + 1).ToString());
                        }
                    }
                }
                // The shift has just emptied slot .0, so the fresh copy of the saved file goes
                // there.
                File.Copy(vFullPath, nowDir + @"\PS2LunchSavestateTemp.0");
                //ZIP対応
                if (Path.GetExtension(vFullPath).ToLower() == constStatesaveExtension)
                {
                    // Here the name carries two extensions, the outer one being
                    // constStatesaveExtension; the inner one, without its dot, must be the slot
                    // number. int.Parse throws on anything else, and the empty catch swallows it.
                    int pathn2 = int.Parse(Path.GetExtension(Path.GetFileNameWithoutExtension(vFullPath)).Substring(1));
                    // Temp copy i goes to slot (n + i) % 10, so older copies fill the slots after
                    // the current one and wrap around. With slot 3, temp .1 goes to slot 4 and
                    // temp .9 goes to slot 2.
                    for (int i = 1; i < 10; i++)
                    {
                        string source = nowDir + @"\PS2LunchSavestateTemp." + i.ToString();
                        // The number is written with the "x2" format; values are 0 to 9, so it is
                        // a two-digit number with a leading zero, such as "04".
                        string destin = nowDir + @"\" + Path.GetFileNameWithoutExtension(Path.GetFileNameWithoutExtension(vFullPath)) + "." + ((pathn2 + i) % 10).ToString("x2") + constStatesaveExtension;
                        if (File.Exists(source))
                        {
                            // Overwrites an existing savestate in that slot; a missing temp file
                            // leaves its slot as it was.
                            File.Copy(source, destin, true);
                        }
                    }
                }
                else
                {
                    // Without the zip extension, the file's only extension is the slot number
                    // itself.
                    int pathn = int.Parse(Path.GetExtension(vFullPath).Substring(1));
                    for (int i = 1; i < 10; i++)
                    {
                        string source = nowDir + @"\PS2LunchSavestateTemp." + i.ToString();
                        // With slot 7, temp .1 is written as slot "008" and temp .3 wraps to
                        // "000"; the "x3" format gives three digits.
                        string destin = nowDir + @"\" + Path.GetFileNameWithoutExtension(vFullPath) + "." + ((pathn + i) % 10).ToString("x3");
                        if (File.Exists(source))
                        {
                            File.Copy(source, destin, true);
                        }
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Does anything only while lastDataExist is set, and then only after the user confirms
        /// with OK; Button2 makes Cancel the default.
        /// </summary>
        private void saveLastConfigToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (lastDataExist)
            {
                DialogResult result = MessageBox.Show(LocalizedMsg.msgAskConfigSave,
                    LocalizedMsg.msgAskConfigSave,
                    MessageBoxButtons.OKCancel,
                    MessageBoxIcon.Exclamation,
                    MessageBoxDefaultButton.Button2);
                if (result == DialogResult.OK)
                {
                    // Copies the settings kept from the last run into the folder of game
                    // lastDataTno, overwriting: the ini files and the registry export kept with
                    // them.
                    copyIniFiles(nowDirectory + @"\last\p_inis", nowDirectory + @"\" + listSettingDir[lastDataTno] + constP_inisFolder, true, true);
                    // Both ini folders are copied into the folder of game lastDataTno under the
                    // root nowDirectory.
                    copyIniFiles(nowDirectory + @"\last\m_inis", nowDirectory + @"\" + listSettingDir[lastDataTno] + constM_inisFolder, true, true);
                    // The registry export is optional; when it is absent, only the ini files are
                    // copied.
                    if (File.Exists(nowDirectory + constlastFolder + constPS2EpluginReg))
                    {
                        File.Copy(nowDirectory + constlastFolder + constPS2EpluginReg, nowDirectory + @"\" + listSettingDir[lastDataTno] + constPS2EpluginReg, true);
                    }
                    // Once written, the last-run data is used up: the menu item and the third item
                    // of View1's context menu are disabled, and the flag and game index are reset,
                    // so the same data cannot be written twice.
                    saveLastConfigToolStripMenuItem.Enabled = false;
                    View1.ContextMenuStrip.Items[2].Enabled = false;
                    lastDataExist = false;
                    lastDataTno = 0;
                }
            }
        }

        /// <summary>
        /// Focus goes back to the list after the start, so keys and the joypad keep acting on
        /// View1.
        /// </summary>
        private void View1_DoubleClick(object sender, EventArgs e)
        {
            StartWithKeyOrClick();
            View1.Focus();
        }

        /// <summary>
        /// Polls the gamepad once per tick and acts on the result. JoypadUse 1 drives the mouse
        /// cursor and clicks, and JoypadUse 2 sends arrow, Enter, Esc, Tab and Shift+Tab keys. Both
        /// need assignKey to be 0. When assignKey is nonzero, only button releases are reported.
        /// All output goes through SendInput to whichever window has focus.
        /// </summary>
        private void timer2_Tick(object sender, EventArgs e)
        {
            #region Mini Joypad

            //ジョイパッドチェック
            bool[] nowButtons = new bool[128];
            // Four records cover the longest sequence sent here, Shift+Tab, which needs four
            // events. The other actions use the first two records.
            INPUT[] buffer = new INPUT[4];
            //カーソル移動の初速加速
            int nowSpeed = CommonConfig.JoypadSensitivity;

            //接続中のジョイパッドが無ければチェックする
            if (joystick == null && controller == null && joypadCheckCnt <= 0)
            {
                // Scans only when neither device is held and the countdown has run out, because
                // each scan builds four XInput controllers and enumerates DirectInput devices.
                getJoypad();
                // Waits 300 ticks before the next scan.
                joypadCheckCnt = 300;
            }
            else
            {
                // Also counts down while a device is held, so the counter goes negative; when that
                // device is lost, the next tick rescans at once because the test is <= 0.
                joypadCheckCnt--;
            }

            //ボタンのチェック
            if (joystick != null)
            {
                //directxコントローラ
                try
                {
                    // Any exception from Poll or GetCurrentState, such as from an unplugged
                    // device, drops the joystick, and the rescan logic above takes over.
                    joystick.Poll();
                    JoystickState js = joystick.GetCurrentState();
                    nowButtons = js.Buttons;
                }
                catch
                {
                    joystick = null;
                }
            }
            else if (controller != null)
            {
                //xinputコントローラ
                try
                {
                    // A controller that reports it is not connected is dropped as well, which
                    // starts a rescan.
                    if (controller.IsConnected)
                    {
                        State cs = controller.GetState();
                        // Bits 0 to 15 of the XInput button mask become entries 0 to 15; bits 0 to
                        // 3 are D-pad up, down, left and right. Going through Int16 sign-extends
                        // bit 15, but shifting by at most 15 and masking with 1 still reads only
                        // bit i.
                        for (int i = 0; i <= 15; ++i)
                        {
                            if (((uint)((Int16)cs.Gamepad.Buttons) >> i & 1) == 1)
                            {
                                nowButtons[i] = true;
                            }
                        }
                        // Either thumbstick pushed past half its range (16384 of 32767) also sets
                        // the D-pad entries: 0 for up, 1 for down, 2 for left and 3 for right.
                        // This matches the defaults that getJoypad sets.
                        if (cs.Gamepad.RightThumbY < -16384 || cs.Gamepad.LeftThumbY < -16384)
                        {
                            nowButtons[1] = true;
                        }
                        if (cs.Gamepad.RightThumbY > 16384 || cs.Gamepad.LeftThumbY > 16384)
                        {
                            nowButtons[0] = true;
                        }
                        if (cs.Gamepad.RightThumbX < -16384 || cs.Gamepad.LeftThumbX < -16384)
                        {
                            nowButtons[2] = true;
                        }
                        if (cs.Gamepad.RightThumbX > 16384 || cs.Gamepad.LeftThumbX > 16384)
                        {
                            nowButtons[3] = true;
                        }
                    }
                    else
                    {
                        controller = null;
                    }
                }
                catch
                {
                    controller = null;
                }
            }
            else
            {
                controller = null;
            }

            //ボタン状態の保存            
            Buffer.BlockCopy(CommonConfig.buttons, 0, CommonConfig.lastbuttons, 0, 128);
            // The previous tick's state moves to lastbuttons before the new state is stored;
            // release detection for key assignment depends on this order. BlockCopy counts bytes,
            // and each bool is one byte, so 128 bytes are 128 buttons.
            Buffer.BlockCopy(nowButtons, 0, CommonConfig.buttons, 0, 128);

            //カーソル移動
            if (CommonConfig.JoypadUse > 0 && CommonConfig.assignKey == 0)
            {
                //カーソル加速/減速
                if (CommonConfig.JoypadSpeedUp >= 0 && CommonConfig.JoypadSpeedUp < 128)
                {
                    if (CommonConfig.buttons[CommonConfig.JoypadSpeedUp])
                    {
                        // Integer math on a base of JoypadSensitivity (5 by default). With 5,
                        // SpeedUpMultiplier 11 gives 5 * 20 / 10 = 10 pixels per tick, and 1 gives 5.
                        nowSpeed = nowSpeed * (CommonConfig.SpeedUpMultiplier + 9) / 10;
                    }
                }
                // Speed-down scales by SpeedDownMultiplier / 10 in integer math. A base of 5 with
                // multiplier 4 gives 2, and with multiplier 1 gives 0, which the clamp below
                // raises to 1.
                if (CommonConfig.JoypadSpeedDown >= 0 && CommonConfig.JoypadSpeedDown < 128)
                {
                    if (CommonConfig.buttons[CommonConfig.JoypadSpeedDown])
                    {
                        nowSpeed = nowSpeed * CommonConfig.SpeedDownMultiplier / 10;
                    }
                }
                if (nowSpeed < 1)
                {
                    nowSpeed = 1;
                }
                //ジョイパッドによるマウス操作
                if (CommonConfig.JoypadUse == 1)
                {
                    //マウスカーソル上
                    if (CommonConfig.JoypadMoveUp >= 0 && CommonConfig.JoypadMoveUp < 128)
                    {
                        // Each direction is tested on its own, so two held directions move the
                        // cursor diagonally by nowSpeed pixels on each axis per tick.
                        if (CommonConfig.buttons[CommonConfig.JoypadMoveUp])
                        {
                            System.Drawing.Point ps = System.Windows.Forms.Cursor.Position;
                            Cursor.Position = new System.Drawing.Point(ps.X, Cursor.Position.Y - nowSpeed);
                        }
                    }
                    //マウスカーソル右
                    if (CommonConfig.JoypadMoveRight >= 0 && CommonConfig.JoypadMoveRight < 128)
                    {
                        if (CommonConfig.buttons[CommonConfig.JoypadMoveRight])
                        {
                            System.Drawing.Point ps = System.Windows.Forms.Cursor.Position;
                            Cursor.Position = new System.Drawing.Point(ps.X + nowSpeed, Cursor.Position.Y);
                        }
                    }
                    //マウスカーソル下
                    if (CommonConfig.JoypadMoveDown >= 0 && CommonConfig.JoypadMoveDown < 128)
                    {
                        if (CommonConfig.buttons[CommonConfig.JoypadMoveDown])
                        {
                            System.Drawing.Point ps = System.Windows.Forms.Cursor.Position;
                            Cursor.Position = new System.Drawing.Point(ps.X, Cursor.Position.Y + nowSpeed);
                        }
                    }
                    //マウスカーソル左
                    if (CommonConfig.JoypadMoveLeft >= 0 && CommonConfig.JoypadMoveLeft < 128)
                    {
                        if (CommonConfig.buttons[CommonConfig.JoypadMoveLeft])
                        {
                            System.Drawing.Point ps = System.Windows.Forms.Cursor.Position;
                            Cursor.Position = new System.Drawing.Point(ps.X - nowSpeed, Cursor.Position.Y);
                        }
                    }
                    //マウス左ボタン
                    if (CommonConfig.JoypadMouseLeftButton >= 0 && CommonConfig.JoypadMouseLeftButton < 128)
                    {
                        //左クリックを押した時
                        if (CommonConfig.buttons[CommonConfig.JoypadMouseLeftButton] && mouseLeftButtonDown == 0)
                        {
                            // The counter detects the press edge: 0 means released, and more than
                            // 0 means held. A click, left down and up in one SendInput call at the
                            // current cursor position, is sent only on the change from 0 to
                            // pressed, so holding the button gives one click. Type 0 is a mouse
                            // record.
                            mouseLeftButtonDown = 1;
                            buffer[0].type = 0;
                            /*** mouse L down ***/
                            buffer[0].mi.dwFlags = 0x0002;
                            buffer[1].type = 0;
                            /*** mouse L up ***/
                            buffer[1].mi.dwFlags = 0x0004;
                            SendInput(2, buffer, System.Runtime.InteropServices.Marshal.SizeOf(buffer[0]));
                        }
                        //左クリックを放したとき
                        else if (!CommonConfig.buttons[CommonConfig.JoypadMouseLeftButton] && mouseLeftButtonDown > 0)
                        {
                            mouseLeftButtonDown = 0;
                        }
                        //左クリック押しっぱなし処理中はカウントアップして重複処理を行わない
                        else if (mouseLeftButtonDown > 0)
                        {
                            mouseLeftButtonDown++;
                        }
                    }
                    //マウス右ボタン
                    if (CommonConfig.JoypadMouseRightButton >= 0 && CommonConfig.JoypadMouseRightButton < 128 && CommonConfig.assignKey == 0)
                    {
                        //右クリックを押した時
                        if (CommonConfig.buttons[CommonConfig.JoypadMouseRightButton] && mouseRightButtonDown == 0)
                        {
                            // Same edge logic as the left button, using the right down and up
                            // flags.
                            mouseRightButtonDown = 1;
                            buffer[0].type = 0;
                            /*** mouse R down ***/
                            buffer[0].mi.dwFlags = 0x0008;
                            buffer[1].type = 0;
                            /*** mouse R up ***/
                            buffer[1].mi.dwFlags = 0x0010;
                            SendInput(2, buffer, System.Runtime.InteropServices.Marshal.SizeOf(buffer[0]));
                        }
                        //右クリックを放したとき
                        else if (!CommonConfig.buttons[CommonConfig.JoypadMouseRightButton] && mouseRightButtonDown > 0)
                        {
                            mouseRightButtonDown = 0;
                        }
                        //右クリック押しっぱなし処理中はカウントアップして重複処理を行わない
                        else if (mouseRightButtonDown > 0)
                        {
                            mouseRightButtonDown++;
                        }
                    }
                }
                //ジョイパッドによるキーボード操作
                else if (CommonConfig.JoypadUse == 2)
                {
                    //カーソル上
                    if (CommonConfig.JoypadMoveUp >= 0 && CommonConfig.JoypadMoveUp < 128)
                    {
                        if (CommonConfig.buttons[CommonConfig.JoypadMoveUp])
                        {
                            // Gives key repeat in ticks. The first press sends at count 0, then
                            // nothing until count 24, then every third tick: 24, 27, 30 and so on.
                            // The count rises on every held tick and drops to 0 on release.
                            if (joypadMoveUp == 0 || (joypadMoveUp >= 24 && (joypadMoveUp % 3 == 0)))
                            {
                                buffer[0].type = 1;//INPUT_KEYBOARD;
                                /*** ↑ down ***/
                                buffer[0].ki.wVk = 38;//VK_UP;
                                // Map type 0 converts the virtual key to its scan code, which
                                // fills wScan next to wVk.
                                buffer[0].ki.wScan = (Int16)MapVirtualKey(buffer[0].ki.wVk, 0);//scancode
                                buffer[0].ki.dwExtraInfo = 0; //no extra data
                                buffer[0].ki.time = 0; //no time
                                // Flag 1 marks the event as an extended key, and flag 3 adds the
                                // key-up flag for the second event.
                                buffer[0].ki.dwFlags = 0x0001;//KEYEVENTF_EXTENDEDKEY
                                buffer[1].type = 1;//INPUT_KEYBOARD;
                                /*** ↑ up ***/
                                buffer[1].ki.wVk = 38;//VK_UP;
                                buffer[1].ki.wScan = (Int16)MapVirtualKey(buffer[1].ki.wVk, 0);//scancode
                                buffer[1].ki.dwExtraInfo = 0; //no extra data
                                buffer[1].ki.time = 0; //no time
                                buffer[1].ki.dwFlags = 0x0003;//KEYEVENTF_EXTENDEDKEY KEYEVENTF_KEYUP

                                SendInput(2, buffer, System.Runtime.InteropServices.Marshal.SizeOf(buffer[0]));
                            }
                            joypadMoveUp++;
                        }
                        else if (joypadMoveUp > 0)
                        {
                            joypadMoveUp = 0;
                        }
                    }
                    //カーソル右
                    if (CommonConfig.JoypadMoveRight >= 0 && CommonConfig.JoypadMoveRight < 128)
                    {
                        if (CommonConfig.buttons[CommonConfig.JoypadMoveRight])
                        {
                            if (joypadMoveRight == 0 || (joypadMoveRight >= 24 && (joypadMoveRight % 3 == 0)))
                            {
                                buffer[0].type = 1;//INPUT_KEYBOARD;
                                /*** 右 down ***/
                                buffer[0].ki.wVk = 39;//VK_RIGHT;
                                buffer[0].ki.wScan = (Int16)MapVirtualKey(buffer[0].ki.wVk, 0);//scancode
                                buffer[0].ki.dwExtraInfo = 0; //no extra data
                                buffer[0].ki.time = 0; //no time
                                buffer[0].ki.dwFlags = 0x0001;//KEYEVENTF_EXTENDEDKEY
                                buffer[1].type = 1;//INPUT_KEYBOARD;
                                /*** 右 up ***/
                                buffer[1].ki.wVk = 39;//VK_RIGHT;
                                buffer[1].ki.wScan = (Int16)MapVirtualKey(buffer[1].ki.wVk, 0);//scancode
                                buffer[1].ki.dwExtraInfo = 0; //no extra data
                                buffer[1].ki.time = 0; //no time
                                buffer[1].ki.dwFlags = 0x0003;//KEYEVENTF_EXTENDEDKEY KEYEVENTF_KEYUP

                                SendInput(2, buffer, System.Runtime.InteropServices.Marshal.SizeOf(buffer[0]));
                            }
                            joypadMoveRight++;
                        }
                        else if (joypadMoveRight > 0)
                        {
                            joypadMoveRight = 0;
                        }
                    }
                    //カーソル下
                    if (CommonConfig.JoypadMoveDown >= 0 && CommonConfig.JoypadMoveDown < 128)
                    {
                        if (CommonConfig.buttons[CommonConfig.JoypadMoveDown])
                        {
                            if (joypadMoveDown == 0 || (joypadMoveDown >= 24 && (joypadMoveDown % 3 == 0)))
                            {
                                buffer[0].type = 1;//INPUT_KEYBOARD;
                                /*** ↓ down ***/
                                buffer[0].ki.wVk = 40;//VK_DOWN;
                                buffer[0].ki.wScan = (Int16)MapVirtualKey(buffer[0].ki.wVk, 0);//scancode
                                buffer[0].ki.dwExtraInfo = 0; //no extra data
                                buffer[0].ki.time = 0; //no time
                                buffer[0].ki.dwFlags = 0x0001;//KEYEVENTF_EXTENDEDKEY
                                buffer[1].type = 1;//INPUT_KEYBOARD;
                                /*** ↓ up ***/
                                buffer[1].ki.wVk = 40;//VK_DOWN;
                                buffer[1].ki.wScan = (Int16)MapVirtualKey(buffer[1].ki.wVk, 0);//scancode
                                buffer[1].ki.dwExtraInfo = 0; //no extra data
                                buffer[1].ki.time = 0; //no time
                                buffer[1].ki.dwFlags = 0x0003;//KEYEVENTF_EXTENDEDKEY KEYEVENTF_KEYUP

                                SendInput(2, buffer, System.Runtime.InteropServices.Marshal.SizeOf(buffer[0]));
                            }
                            joypadMoveDown++;
                        }
                        else if (joypadMoveDown > 0)
                        {
                            joypadMoveDown = 0;
                        }
                    }
                    //カーソル左
                    if (CommonConfig.JoypadMoveLeft >= 0 && CommonConfig.JoypadMoveLeft < 128)
                    {
                        if (CommonConfig.buttons[CommonConfig.JoypadMoveLeft])
                        {
                            if (joypadMoveLeft == 0 || (joypadMoveLeft >= 24 && (joypadMoveLeft % 3 == 0)))
                            {
                                buffer[0].type = 1;//INPUT_KEYBOARD;
                                /*** ← down ***/
                                buffer[0].ki.wVk = 37;//VK_LEFT;
                                buffer[0].ki.wScan = (Int16)MapVirtualKey(buffer[0].ki.wVk, 0);//scancode
                                buffer[0].ki.dwExtraInfo = 0; //no extra data
                                buffer[0].ki.time = 0; //no time
                                buffer[0].ki.dwFlags = 0x0001;//KEYEVENTF_EXTENDEDKEY
                                buffer[1].type = 1;//INPUT_KEYBOARD;
                                /*** ← up ***/
                                buffer[1].ki.wVk = 37;//VK_LEFT;
                                buffer[1].ki.wScan = (Int16)MapVirtualKey(buffer[1].ki.wVk, 0);//scancode
                                buffer[1].ki.dwExtraInfo = 0; //no extra data
                                buffer[1].ki.time = 0; //no time
                                buffer[1].ki.dwFlags = 0x0003;//KEYEVENTF_EXTENDEDKEY KEYEVENTF_KEYUP

                                SendInput(2, buffer, System.Runtime.InteropServices.Marshal.SizeOf(buffer[0]));
                            }
                            joypadMoveLeft++;
                        }
                        else if (joypadMoveLeft > 0)
                        {
                            joypadMoveLeft = 0;
                        }
                    }
                    //Enterキー(決定)
                    if (CommonConfig.JoypadMouseLeftButton >= 0 && CommonConfig.JoypadMouseLeftButton < 128)
                    {
                        //左クリックを押した時
                        if (CommonConfig.buttons[CommonConfig.JoypadMouseLeftButton] && mouseLeftButtonDown == 0)
                        {
                            // In keyboard mode the button mapped to mouse-left sends Enter once
                            // per press. It shares mouseLeftButtonDown with mouse mode, so a press
                            // held across a mode change is not repeated.
                            mouseLeftButtonDown = 1;
                            buffer[0].type = 1;//INPUT_KEYBOARD;
                            /*** enter down ***/
                            buffer[0].ki.wVk = 13;//VK_RETURN;
                            buffer[0].ki.wScan = (Int16)MapVirtualKey(buffer[0].ki.wVk, 0);//scancode
                            buffer[0].ki.dwExtraInfo = 0; //no extra data
                            buffer[0].ki.time = 0; //no time
                            buffer[0].ki.dwFlags = 0x0001;//KEYEVENTF_EXTENDEDKEY
                            buffer[1].type = 1;//INPUT_KEYBOARD;
                            /*** enter up ***/
                            buffer[1].ki.wVk = 13;//VK_RETURN;
                            buffer[1].ki.wScan = (Int16)MapVirtualKey(buffer[1].ki.wVk, 0);//scancode
                            buffer[1].ki.dwExtraInfo = 0; //no extra data
                            buffer[1].ki.time = 0; //no time
                            buffer[1].ki.dwFlags = 0x0003;//KEYEVENTF_EXTENDEDKEY KEYEVENTF_KEYUP

                            SendInput(2, buffer, System.Runtime.InteropServices.Marshal.SizeOf(buffer[0]));
                        }
                        //左クリックを放したとき
                        else if (!CommonConfig.buttons[CommonConfig.JoypadMouseLeftButton] && mouseLeftButtonDown > 0)
                        {
                            mouseLeftButtonDown = 0;
                        }
                        //左クリック押しっぱなし処理中はカウントアップして重複処理を行わない
                        else if (mouseLeftButtonDown > 0)
                        {
                            mouseLeftButtonDown++;
                        }
                    }
                    //Escキー(戻る)
                    if (CommonConfig.JoypadMouseRightButton >= 0 && CommonConfig.JoypadMouseRightButton < 128)
                    {
                        //右クリックを押した時
                        if (CommonConfig.buttons[CommonConfig.JoypadMouseRightButton] && mouseRightButtonDown == 0)
                        {
                            // The button mapped to mouse-right sends Esc once per press, with the
                            // same edge logic.
                            mouseRightButtonDown = 1;
                            buffer[0].type = 1;//INPUT_KEYBOARD;
                            /*** esc down ***/
                            buffer[0].ki.wVk = 27;//VK_ESCAPE;
                            buffer[0].ki.wScan = (Int16)MapVirtualKey(buffer[0].ki.wVk, 0);//scancode
                            buffer[0].ki.dwExtraInfo = 0; //no extra data
                            buffer[0].ki.time = 0; //no time
                            buffer[0].ki.dwFlags = 0x0001;//KEYEVENTF_EXTENDEDKEY
                            buffer[1].type = 1;//INPUT_KEYBOARD;
                            /*** esc up ***/
                            buffer[1].ki.wVk = 27;//VK_ESCAPE;
                            buffer[1].ki.wScan = (Int16)MapVirtualKey(buffer[1].ki.wVk, 0);//scancode
                            buffer[1].ki.dwExtraInfo = 0; //no extra data
                            buffer[1].ki.time = 0; //no time
                            buffer[1].ki.dwFlags = 0x0003;//KEYEVENTF_EXTENDEDKEY KEYEVENTF_KEYUP

                            SendInput(2, buffer, System.Runtime.InteropServices.Marshal.SizeOf(buffer[0]));
                        }
                        //右クリックを放したとき
                        else if (!CommonConfig.buttons[CommonConfig.JoypadMouseRightButton] && mouseRightButtonDown > 0)
                        {
                            mouseRightButtonDown = 0;
                        }
                        //右クリック押しっぱなし処理中はカウントアップして重複処理を行わない
                        else if (mouseRightButtonDown > 0)
                        {
                            mouseRightButtonDown++;
                        }
                    }
                }
            }
            //ゲーム画面のタブ切り替え & Shift 処理
            if (CommonConfig.assignKey == 0 && CommonConfig.JoypadUse == 2)
            {
                // Tab fires once per press with no repeat, unlike the arrow keys; joypadTabKey
                // only marks that the button is held.
                if (CommonConfig.JoypadTabKey >= 0 && CommonConfig.JoypadTabKey < 128)
                {
                    if (CommonConfig.buttons[CommonConfig.JoypadTabKey])
                    {
                        if (joypadTabKey == 0)
                        {
                            buffer[0].type = 1;//INPUT_KEYBOARD;
                            /*** tab down ***/
                            buffer[0].ki.wVk = 9;//VK_TAB;
                            buffer[0].ki.wScan = (Int16)MapVirtualKey(buffer[0].ki.wVk, 0);//scancode
                            buffer[0].ki.dwExtraInfo = 0; //no extra data
                            buffer[0].ki.time = 0; //no time
                            buffer[0].ki.dwFlags = 0x0001;//KEYEVENTF_EXTENDEDKEY
                            buffer[1].type = 1;//INPUT_KEYBOARD;
                            /*** tab up ***/
                            buffer[1].ki.wVk = 9;//VK_TAB;
                            buffer[1].ki.wScan = (Int16)MapVirtualKey(buffer[1].ki.wVk, 0);//scancode
                            buffer[1].ki.dwExtraInfo = 0; //no extra data
                            buffer[1].ki.time = 0; //no time
                            buffer[1].ki.dwFlags = 0x0003;//KEYEVENTF_EXTENDEDKEY KEYEVENTF_KEYUP

                            SendInput(2, buffer, System.Runtime.InteropServices.Marshal.SizeOf(buffer[0]));
                        }
                        joypadTabKey++;
                    }
                    else if (joypadTabKey > 0)
                    {
                        joypadTabKey = 0;
                    }
                }
                if (CommonConfig.JoypadShiftTabKey >= 0 && CommonConfig.JoypadShiftTabKey < 128)
                {
                    if (CommonConfig.buttons[CommonConfig.JoypadShiftTabKey])
                    {
                        if (joypadShiftTabKey == 0)
                        {
                            // Shift down, Tab down, Tab up and Shift up go in one SendInput call,
                            // so the receiving window sees Tab with Shift held.
                            buffer[0].type = 1;//INPUT_KEYBOARD;
                            /*** shift down ***/
                            buffer[0].ki.wVk = 16;//VK_SHIFT;
                            buffer[0].ki.wScan = (Int16)MapVirtualKey(buffer[0].ki.wVk, 0);//scancode
                            buffer[0].ki.dwExtraInfo = 0; //no extra data
                            buffer[0].ki.time = 0; //no time
                            buffer[0].ki.dwFlags = 0x0001;//KEYEVENTF_EXTENDEDKEY
                            buffer[1].type = 1;//INPUT_KEYBOARD;
                            /*** tab down ***/
                            buffer[1].ki.wVk = 9;//VK_TAB;
                            buffer[1].ki.wScan = (Int16)MapVirtualKey(buffer[1].ki.wVk, 0);//scancode
                            buffer[1].ki.dwExtraInfo = 0; //no extra data
                            buffer[1].ki.time = 0; //no time
                            buffer[1].ki.dwFlags = 0x0001;//KEYEVENTF_EXTENDEDKEY
                            buffer[2].type = 1;//INPUT_KEYBOARD;
                            /*** tab up ***/
                            buffer[2].ki.wVk = 9;//VK_TAB;
                            buffer[2].ki.wScan = (Int16)MapVirtualKey(buffer[1].ki.wVk, 0);//scancode
                            buffer[2].ki.dwExtraInfo = 0; //no extra data
                            buffer[2].ki.time = 0; //no time
                            buffer[2].ki.dwFlags = 0x0003;//KEYEVENTF_EXTENDEDKEY KEYEVENTF_KEYUP
                            buffer[3].type = 1;//INPUT_KEYBOARD;
                            /*** shift up ***/
                            buffer[3].ki.wVk = 16;//VK_SHIFT;
                            buffer[3].ki.wScan = (Int16)MapVirtualKey(buffer[3].ki.wVk, 0);//scancode
                            buffer[3].ki.dwExtraInfo = 0; //no extra data
                            buffer[3].ki.time = 0; //no time
                            buffer[3].ki.dwFlags = 0x0003;//KEYEVENTF_EXTENDEDKEY KEYEVENTF_KEYUP
                            SendInput(4, buffer, System.Runtime.InteropServices.Marshal.SizeOf(buffer[0]));
                        }
                        joypadShiftTabKey++;
                    }
                    else if (joypadShiftTabKey > 0)
                    {
                        joypadShiftTabKey = 0;
                    }
                }
            }
            //Assign Key処理
            if (CommonConfig.assignKey != 0)
            {
                // While a key is being assigned, a button counts when it was down last tick and is
                // up now. Its index goes to lastReleasebutton, and a Tab is sent. When several
                // buttons are released on the same tick, a Tab is sent for each, and the highest
                // index is the one left in lastReleasebutton.
                for (int i = 0; i < 128; i++)
                {
                    if (CommonConfig.lastbuttons[i] && !CommonConfig.buttons[i])
                    {
                        CommonConfig.lastReleasebutton = i;
                        buffer[0].type = 1;//INPUT_KEYBOARD;
                        /*** tab down ***/
                        buffer[0].ki.wVk = 9;//VK_TAB;
                        buffer[0].ki.wScan = (Int16)MapVirtualKey(buffer[0].ki.wVk, 0);//scancode
                        buffer[0].ki.dwExtraInfo = 0; //no extra data
                        buffer[0].ki.time = 0; //no time
                        buffer[0].ki.dwFlags = 0x0001;//KEYEVENTF_EXTENDEDKEY
                        buffer[1].type = 1;//INPUT_KEYBOARD;
                        /*** tab up ***/
                        buffer[1].ki.wVk = 9;//VK_TAB;
                        buffer[1].ki.wScan = (Int16)MapVirtualKey(buffer[1].ki.wVk, 0);//scancode
                        buffer[1].ki.dwExtraInfo = 0; //no extra data
                        buffer[1].ki.time = 0; //no time
                        buffer[1].ki.dwFlags = 0x0003;//KEYEVENTF_EXTENDEDKEY KEYEVENTF_KEYUP

                        SendInput(2, buffer, System.Runtime.InteropServices.Marshal.SizeOf(buffer[0]));
                    }
                }
            }
            #endregion
        }

        /// <summary>
        /// Looks for one input device and sets controllerType to 1 for XInput, 0 for DirectInput,
        /// or -1 for none. XInput user slots One to Four are tried first, and the first connected
        /// one wins. DirectInput is tried only when no XInput controller is connected. Only one of
        /// controller and joystick is ever set, which is the split that timer2_Tick expects.
        /// </summary>
        private void getJoypad()
        {
            CommonConfig.controllerType = -1;

            //xinput
            Controller[] ctr = {
                new Controller(UserIndex.One),
                new Controller(UserIndex.Two),
                new Controller(UserIndex.Three),
                new Controller(UserIndex.Four)};

            controller = null;
            foreach (Controller ctl in ctr)
            {
                if (ctl.IsConnected)
                {
                    controller = ctl;
                    CommonConfig.controllerType = 1;
                    //コントロール設定
                    //十字キー
                    CommonConfig.JoypadMoveUp = 0;
                    CommonConfig.JoypadMoveDown = 1;
                    CommonConfig.JoypadMoveRight = 3;
                    CommonConfig.JoypadMoveLeft = 2;

                    break;
                }
            }

            //direct input
            joystick = null;
            if (controller == null)
            {
                DirectInput directInput = new DirectInput();

                // Find a Gamepad Device
                foreach (var deviceInstance in directInput.GetDevices(DeviceClass.GameControl,
                            DeviceEnumerationFlags.AttachedOnly))
                {
                    // Instantiate the joystick
                    try
                    {
                        // Takes the first attached game controller that can be opened and
                        // acquired.
                        joystick = new Joystick(directInput, deviceInstance.InstanceGuid);
                        // The buffer size is set before Acquire is called.
                        joystick.Properties.BufferSize = 128;
                        joystick.Acquire();
                        CommonConfig.controllerType = 0;
                        break;
                    }
                    catch
                    {
                        // A device that fails partway is released, and the loop moves on to the
                        // next one.
                        if (joystick != null) joystick.Dispose();
                        joystick = null;
                    }
                }
                // DirectInput is disposed only when no joystick was created from it; a joystick
                // that was acquired keeps it.
                if (joystick == null) directInput.Dispose();
            }
        }

        private void btExit_Click(object sender, EventArgs e)
        {
            // Closes only after OK; Cancel is the default button.
            DialogResult result = MessageBox.Show(LocalizedMsg.msgConfirmExit,
                LocalizedMsg.msgConfirmExit,
                MessageBoxButtons.OKCancel,
                MessageBoxIcon.Exclamation,
                MessageBoxDefaultButton.Button2);
            if (result == DialogResult.OK)
            {
                Close();
            }
        }
        private void Form1_Load(object sender, EventArgs e)
        {
            // Looks for a device once at load; the polling timer runs only when the program was
            // not started with an argument.
            getJoypad();
            if (!RunWithArgument)
            {
                timer2.Enabled = true;
            }            
        }

        private void TView1_KeyDown(object sender, KeyEventArgs e)
        {
            // Any key press in TView1 clears TView1MouseDownFlg.
            TView1MouseDownFlg = false;
        }

        /// <summary>
        /// Scans every row of View1 for searchTextBox's text, ignoring case by uppercasing both.
        /// Each column is searched only when its menu check is on: subitem 0 for MIsearchTitle, 6
        /// for MIsearchSerial, 2 to 4 for the three memos, 5 for MIsearchGenre, and the
        /// listMemcardGroup entry indexed by subitem 0's Tag. Returns the number of matches; all
        /// outputs stay -1 or 0 when there are none.
        /// </summary>
        private int searchView(out int lastRow, out int nowRow, out int nextRow, out int selectCount)
        {
            int itemCount = 0;
            //検索対象があるなら
            int resultTopIndex = -1;
            int resultEndIndex = -1;
            bool selectFlg = false;
            lastRow = -1;
            nowRow = -1;
            nextRow = -1;
            selectCount = 0;
            // With matches at rows 2, 5 and 9 and row 5 selected, this gives lastRow 2, nowRow 5,
            // nextRow 9, selectCount 2 and a result of 3. With row 6 selected instead, it gives
            // lastRow 5, nowRow 9 and selectCount 2.
            for (int i = 0; i < View1.Items.Count; i++)
            {
                string s = View1.Items[i].SubItems[0].Text ?? "";
                string g = View1.Items[i].SubItems[6].Text ?? "";
                // A row with no Tag counts as memory-card group 0.
                string m = listMemcardGroup[int.Parse((View1.Items[i].SubItems[0].Tag ?? "0").ToString())];
                string t = View1.Items[i].SubItems[5].Text ?? "";
                string m1 = View1.Items[i].SubItems[2].Text ?? "";
                string m2 = View1.Items[i].SubItems[3].Text ?? "";
                string m3 = View1.Items[i].SubItems[4].Text ?? "";
                if ((s.ToUpper().IndexOf(searchTextBox.Text.ToUpper()) >= 0 && MIsearchTitle.Checked)
                    || (g.ToUpper().IndexOf(searchTextBox.Text.ToUpper()) >= 0 && MIsearchSerial.Checked)
                    || (m1.ToUpper().IndexOf(searchTextBox.Text.ToUpper()) >= 0 && MIsearchMemo1.Checked)
                    || (m2.ToUpper().IndexOf(searchTextBox.Text.ToUpper()) >= 0 && MIsearchMemo2.Checked)
                    || (m3.ToUpper().IndexOf(searchTextBox.Text.ToUpper()) >= 0 && MIsearchMemo3.Checked)
                    || (t.ToUpper().IndexOf(searchTextBox.Text.ToUpper()) >= 0 && MIsearchGenre.Checked)
                    || (m.ToUpper().IndexOf(searchTextBox.Text.ToUpper()) >= 0 && MIsearchMemoryCardGroup.Checked))
                {
                    itemCount++;
                    if (itemCount == 1)
                    {
                        resultTopIndex = i;
                    }
                    resultEndIndex = i;
                    // Before any selected row, a matching selected row becomes nowRow, and any
                    // other match becomes lastRow, so lastRow ends as the last match before the
                    // selection.
                    if (!selectFlg)
                    {
                        if (View1.Items[i].Selected)
                        {
                            nowRow = i;
                        }
                        else
                        {
                            lastRow = i;
                        }
                    }
                    else
                    {
                        // Only the first match after the first selected row becomes nextRow.
                        if (nextRow == -1)
                        {
                            nextRow = i;
                        }
                    }
                }
                // This runs after the match test, so a selected matching row is counted in
                // selectCount. With several rows selected, selectCount ends as the number of
                // matches up to the last selected row.
                if (View1.Items[i].Selected)
                {
                    selectFlg = true;
                    selectCount = itemCount;
                }
            }
            //選択行より後に該当行が無いなら最後尾表示中と判断して先頭のResultから
            if (nextRow == -1)
            {
                nextRow = resultTopIndex;
            }
            //選択行より前に該当行が無いなら最先頭表示中と判断して最後尾のResultから
            if (lastRow == -1)
            {
                lastRow = resultEndIndex;
            }
            // When the selection itself is not a match, the current hit is the next match after
            // it.
            if (nowRow == -1)
            {
                nowRow = nextRow;
            }
            return itemCount;
        }
        private void searchTextBox_TextChanged(object sender, EventArgs e)
        {
            // The list is searched again on every edit of the box.
            searchViewHere();
        }
        /// <summary>
        /// Stays on the selected row when it matches, or else moves to the first match after it,
        /// and shows the hit number over the total, in red when there are none.
        /// </summary>
        private void searchViewHere()
        {
            if (searchTextBox.Text.Length > 0)
            {
                int lastRow, nowRow, nextRow, selectCount;
                int itemCount = searchView(out lastRow, out nowRow, out nextRow, out selectCount);
                // Equal rows mean the selection was not a match, so the count of matches before it
                // is raised by one to give nowRow's number. Row 6 selected gives 2 + 1 = 3 for row
                // 9. When nextRow has wrapped, the count goes past the total and is reset to 1
                // below.
                if (nowRow == nextRow) selectCount++;
                if (selectCount > itemCount)
                {
                    selectCount = 1;
                }
                // This can only fire when there are no matches. Then the step above gives 0 + 1 =
                // 1 and sets it to 1 again, and this test drops it to 0, which gives the red "0 /
                // 0" label.
                if (selectCount > itemCount)
                {
                    selectCount = 0;
                }
                if (selectCount > 0)
                {
                    labelSeachresult.Text = selectCount + " / " + itemCount;
                    labelSeachresult.BackColor = System.Drawing.SystemColors.Window;
                    // MultiSelect is off only around the Selected assignment. Focus goes back to
                    // the search box when it had it, so typing can continue.
                    if (searchTextBox.Focused)
                    {
                        View1.MultiSelect = false;
                        View1.Items[nowRow].Selected = true;
                        View1.MultiSelect = true;
                        searchTextBox.Focus();
                    }
                    else
                    {
                        View1.MultiSelect = false;
                        View1.Items[nowRow].Selected = true;
                        View1.MultiSelect = true;
                    }
                }
                else
                {
                    labelSeachresult.Text = selectCount + " / " + itemCount;
                    labelSeachresult.BackColor = System.Drawing.Color.OrangeRed;
                }
            }
        }
        /// <summary>
        /// Always moves to the next match and wraps to the first one. With matches at 2, 5 and 9
        /// and row 9 selected, the count goes from 3 to 4, which is past 3, so it resets to 1, and
        /// nextRow has already wrapped to row 2.
        /// </summary>
        private void searchViewNext()
        {
            if (searchTextBox.Text.Length > 0)
            {
                int lastRow, nowRow, nextRow, selectCount;
                int itemCount = searchView(out lastRow, out nowRow, out nextRow, out selectCount);
                selectCount++;
                if (selectCount > itemCount)
                {
                    selectCount = 1;
                }
                if (selectCount > itemCount)
                {
                    selectCount = 0;
                }
                if (selectCount > 0)
                {
                    labelSeachresult.Text = selectCount + " / " + itemCount;
                    labelSeachresult.BackColor = System.Drawing.SystemColors.Window;
                    if (searchTextBox.Focused)
                    {
                        View1.MultiSelect = false;
                        View1.Items[nextRow].Selected = true;
                        View1.MultiSelect = true;
                        searchTextBox.Focus();
                    }
                    else
                    {
                        View1.MultiSelect = false;
                        View1.Items[nextRow].Selected = true;
                        View1.MultiSelect = true;
                    }
                }
                else
                {
                    labelSeachresult.Text = selectCount + " / " + itemCount;
                    labelSeachresult.BackColor = System.Drawing.Color.OrangeRed;
                }
            }
        }
        /// <summary>
        /// Moves to the previous match and wraps to the last one.
        /// </summary>
        private void searchViewLast()
        {
            if (searchTextBox.Text.Length > 0)
            {
                int lastRow, nowRow, nextRow, selectCount;
                int itemCount = searchView(out lastRow, out nowRow, out nextRow, out selectCount);
                // The count is lowered only when the selection is a match. When it is not, the
                // number of matches before it is already lastRow's number, such as 2 for row 5
                // when row 6 is selected. With row 2 selected, 1 drops to 0 and becomes the total,
                // 3, which is the number of the wrapped lastRow, row 9.
                if (nowRow != nextRow) selectCount--;
                if (selectCount <= 0)
                {
                    selectCount = itemCount;
                }
                if (selectCount > 0)
                {
                    labelSeachresult.Text = selectCount + " / " + itemCount;
                    labelSeachresult.BackColor = System.Drawing.SystemColors.Window;
                    if (searchTextBox.Focused)
                    {
                        View1.MultiSelect = false;
                        View1.Items[lastRow].Selected = true;
                        View1.MultiSelect = true;
                        searchTextBox.Focus();
                    }
                    else
                    {
                        View1.MultiSelect = false;
                        View1.Items[lastRow].Selected = true;
                        View1.MultiSelect = true;
                    }
                }
                else
                {
                    labelSeachresult.Text = selectCount + " / " + itemCount;
                    labelSeachresult.BackColor = System.Drawing.Color.OrangeRed;
                }
            }
        }
        private void searchClose()
        {
            searchPanel.Visible = false;
            // The list is laid out again once the panel is hidden.
            View1SizeSetting(vOpen);
        }
        /// <summary>
        /// Esc closes an open search panel, Ctrl+F opens a closed one, and Ctrl+A switches between
        /// selecting all rows and none. F3 moves to the next match and Shift+F3 to the previous
        /// one. Enter in the box also moves to the next match.
        /// </summary>
        private void searchTextBox_KeyUp(object sender, KeyEventArgs e)
        {
            if (searchPanel.Visible && e.KeyCode == Keys.Escape)
            {
                searchClose();
                View1.Focus();
            }
            else if (!searchPanel.Visible && e.KeyCode == Keys.F && (ModifierKeys & Keys.Control) == Keys.Control)
            {
                searchPanel.Visible = true;
                // Mono lays out no hidden control: the panel takes the window's width here, as its
                // anchors ask.
                searchPanel.Width = ClientSize.Width;
                // The panel is shown before View1SizeSetting runs, so the layout takes its space
                // into account.
                View1SizeSetting(vOpen);
                searchTextBox.Focus();
                searchTextBox.SelectAll();
            }
            else if (e.KeyCode == Keys.A && (ModifierKeys & Keys.Control) == Keys.Control)
            {
                // The switch is based on the counts: when every row is selected, all are cleared;
                // otherwise all are selected.
                if (View1.SelectedItems.Count == View1.Items.Count)
                {
                    for (int i = 0; i < View1.Items.Count; i++)
                    {
                        View1.Items[i].Selected = false;
                    }
                }
                else
                {
                    for (int i = 0; i < View1.Items.Count; i++)
                    {
                        View1.Items[i].Selected = true;
                    }
                }
            }
            if (e.KeyCode == Keys.F3)
            {
                if ((ModifierKeys & Keys.Shift) == Keys.Shift)
                {
                    searchViewLast();
                }
                else
                {
                    searchViewNext();
                }
            }
            else if (e.KeyCode == Keys.Enter && searchTextBox.Focused)
            {
                searchViewNext();
            }
        }

        private void btSearchNext_Click(object sender, EventArgs e)
        {
            searchViewNext();
        }
        private void btSearchLast_Click(object sender, EventArgs e)
        {
            searchViewLast();
        }

        private void btSearchClose_Click(object sender, EventArgs e)
        {
            // Does the same as searchClose, without moving focus.
            searchPanel.Visible = false;
            View1SizeSetting(vOpen);
        }

        /// <summary>
        /// Runs in two steps. The first tick starts PCSX2 once and restarts the timer, and the next
        /// tick closes the form. Stopping the timer first means no tick arrives while startPCSX2 is
        /// running.
        /// </summary>
        private void timer4_Tick(object sender, EventArgs e)
        {
            timer4.Stop();
            if (!AlreadyStartPCSX2)
            {
                AlreadyStartPCSX2 = true;
                startPCSX2(CommonConfig.isCDVDFastStart, false);
                timer4.Start();
            }
            else
            {
                Close();
            }
        }

        protected override void Dispose(bool disposing)
        {
            // Designer components are released only on an explicit Dispose, not from a finalizer.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
