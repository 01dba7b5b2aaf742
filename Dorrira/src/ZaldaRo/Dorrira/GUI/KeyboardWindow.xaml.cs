/*
 * Hosts an on-screen keyboard whose buttons are paired with key descriptors, relabelled either
 * from a snapshot of their XAML labels or from a layout file, and forwarded as key events to the
 * current context window. The constructor registers every button, binds one shared click handler,
 * and then snapshots the default labels before any layout is applied. Each modifier button keeps
 * its on/off state in a KeyPressState stored in its Tag. GetVirtualKeyBoardState reads those tags
 * back, and ShiftDisplay and SetTheMap use the result to show either the shifted or the unshifted
 * label. A click either builds a VirtualKeyArgs from the toggles and hands it to the
 * ContextManager's current window, or, in design edit mode, opens the key assignment dialog. When
 * another window becomes the context, OnWindowContextChanged records its handle as the target and
 * rebinds the click handler.
 */
using Keyboard.GUI;

using ZaldaRo.Dorrira.Models;
using ZaldaRo.WindowsKeyMapper.Controller;
using ZaldaRo.WindowsKeyMapper.Interfaces;
using ZaldaRo.WindowsKeyMapper.Models;
using ZaldaRo.WindowsKeyMapper.Translator;
using ZaldaRo.WindowsKeyMapper.Utility;

using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using System.Windows.Threading;

namespace ZaldaRo.Dorrira.GUI;


/// <summary>
/// Interaction logic for KeyboardWindow.xaml
/// </summary>
public partial class KeyboardWindow : Window
{
    /// <summary>
    /// Must be set before any key is clicked, because ConsumeButtonKeyHit dereferences it without a
    /// null check.
    /// </summary>
    public ContextManager? ContextManager { get; set; }

    #region Disposable
    /// <summary>
    /// Set once by CloseUp so that the finalizer does not run CloseUp a second time.
    /// </summary>
    bool _disposed = false;
    #endregion


    #region Properties

    bool isVirtualKeyboardOn = false;
    /// <summary>
    /// Rebuilt from the toggle buttons by SetTheMap and ShiftDisplay, so values the modifier click
    /// handlers write here last only until the next rebuild.
    /// </summary>
    public KeyBoardState State { get; private set; } = new();

    /// <summary>
    /// Stays 0 until OnWindowContextChanged reports a window other than this one; it is copied into
    /// every key event sent.
    /// </summary>
    public uint TargetWindowHandle { get; set; } = 0;
    public List<ButtonMapStrokeStyle> Keyboards { get; set; } = new();
    public string SelectedLanguage { get; set; } = "English";
    public string TargetWindowTitle { get; set; } = "English";
    /// <summary>
    /// Follows the Design &gt; Editing checkbox, and every layout change resets it to false; while
    /// true, a key click opens the assignment dialog instead of sending the key.
    /// </summary>
    public bool IsDesignEditing = false;
    #endregion

    /// <summary>
    /// Filled in Window_Loaded, because the native handle does not exist while the constructor
    /// runs; until then it is 0.
    /// </summary>
    uint MyHandle;
    WaitWatch throttle;
    RoutedEventHandler click;
    public KeyboardWindow()
    {
        // Created before StartUp because StartUp binds this delegate to every key; reusing one
        // instance lets UnBindKeyEvent remove exactly what BindKeyEvent added.
        click = new(VirtualKey_Click);

        InitializeComponent();
        StartUp();
        DataContext = this;
        // Taken after StartUp has registered the buttons and before any layout is applied, so it
        // records the XAML labels that the QWERT choice restores.
        BackupDefaultEnglish = TakeSnapShot();
        throttle = new WaitWatch()
        { RunOnEachMilliseconds = 100, TotalCounter = 1000 };
    }
    /// <summary>
    /// Runs CloseUp only if it has not already run through the Closed event.
    /// </summary>
    ~KeyboardWindow()
    {
        if (!_disposed)
        {
            CloseUp();
        }
    }

    /// <summary>
    /// Ignoring this window's own handle keeps a click on the keyboard from making the keyboard its
    /// own target. Unbinding before binding leaves each button with a single subscription, so one
    /// click sends one key. Exceptions are logged here and never reach the caller.
    /// </summary>
    public void OnWindowContextChanged(object? sender, WindowContext context)
    {
        try
        {
            if (context.WindowHandle == MyHandle)
            {
                return;
            }

            TargetWindowHandle = context.WindowHandle;
            DeactivateMe();
            ActivateMe();
        }
        catch (Exception ex)
        {
            XZen.Core.Diagnostic.Console.WriteError(ex, persistOut: true); 
        }
    }

    /// <summary>
    /// Removes the shared click handler from every key; removing a handler that is not attached has
    /// no effect, so calling this twice does no harm.
    /// </summary>
    public void DeactivateMe()
    {
        // Remove keyboard
        isVirtualKeyboardOn = false;
        UnBindKeyEvent();
    }
    /// <summary>
    /// Not idempotent: each call adds the handler again, so two calls without a DeactivateMe in
    /// between make every click send its key twice.
    /// </summary>
    public void ActivateMe()
    {
        // Setup keboard
        isVirtualKeyboardOn = true;

        BindKeyEvent();
        txtTargetWindowHandle.Text = TargetWindowHandle.ToString();
        txtTargetWindowTitle.Text = TargetWindowTitle;
    }

    /// <summary>
    /// Builds one KeyMapsLayout per key from the layout file. An entry whose Key.Key matches an
    /// earlier entry reuses that object, so the unshifted and shifted entries for Q fill
    /// NoneDisplay and ShiftDisplay of the same map.
    /// </summary>
    private List<KeyMapsLayout> LoadItFromLayoutFile()
    {
        KeyboardLayout? layouts = new();
        layouts.Fill();

        var maps = new List<KeyMapsLayout>();

        // Keyboard and SingleKeyMap are taken as non-null once Fill has run.
        foreach (var template in layouts.Keyboard!.SingleKeyMap!.ToList())
        {
            var kmap = maps.Where(x => x.Keys == (template.Key!.Key)).FirstOrDefault();
            if (kmap == null)
            {
                kmap = new KeyMapsLayout();
            }
            kmap.Keys = template.Key!.Key;
            kmap.KeyName = template.Key!.Name;
            kmap.PressedKey = template.Key.ToVirtual();

            // With Shift set and Alt clear, the entry supplies the shifted label; when the Akshar
            // translation yields nothing, the Swar translation is used instead.
            if (template.Key.Shift == true && template.Key.Alt == false)
            {
                kmap.ShiftDisplay = template.Translation!.Akshar!.ToCharacter();
                if (string.IsNullOrEmpty(kmap.ShiftDisplay))
                {
                    kmap.ShiftDisplay = template.Translation!.Swar!.ToCharacter();
                }
            }
            else if (template.Key.Shift == false && template.Key.Alt == false)
            {
                kmap.NoneDisplay = template.Translation!.Akshar!.ToCharacter();
            }
            else if (template.Key.Alt == true)
            {
                // Alt entries only mark the key with an underscore; their translation is not
                // shown.
                kmap.AltDisplay = "_";
            }
            else
            {
                // Catches whatever the three tests above miss and treats it as unshifted.
                kmap.NoneDisplay = template.Translation!.Akshar!.ToCharacter();
            }

            // The object is added once per template entry, so a key with two entries appears twice
            // in the list; SetTheMap applies it twice with the same result.
            maps.Add(kmap);
        }

        return maps;
    }

    /// <summary>
    /// Reads the labels back from the buttons. Two-line buttons hold the shifted text in child 0
    /// and the unshifted text in child 1, so keyD1 gives ShiftDisplay "!" and NoneDisplay "1";
    /// single-text buttons such as Esc use their one text for both.
    /// </summary>
    private List<KeyMapsLayout> TakeSnapShot()
    {
        var maps = new List<KeyMapsLayout>();
        foreach (var mapX in this.Keyboards)
        {
            var map = new KeyMapsLayout();
            map.PressedKey = mapX.PressedEvent;
            map.KeyName = mapX.KeyButton!.Name;
            var obj = mapX.KeyButton.Content as StackPanel;
            if (obj == null || obj.Children.Count < 2)
            {
                map.NoneDisplay = mapX.KeyButton.Content as String;
                map.ShiftDisplay = mapX.KeyButton.Content as String;
                map.AltDisplay = "_";
            }
            else
            {
                map.NoneDisplay = (obj?.Children[1] as TextBlock)?.Text;
                map.ShiftDisplay = (obj?.Children[0] as TextBlock)?.Text;
                map.AltDisplay = "_";
            }

            maps.Add(map);
        }

        return maps;
    }

    /// <summary>
    /// Writes a map onto the buttons by matching KeyMapsLayout.KeyName against each button's Name;
    /// names with no matching button are skipped. State is refreshed from the toggles first, even
    /// when the map is null or empty and nothing else happens. Returns the same list, or null for
    /// null or empty input.
    /// </summary>
    private List<KeyMapsLayout>? SetTheMap(List<KeyMapsLayout>? maps)
    {
        State = GetVirtualKeyBoardState();
        if (maps == null || maps.Count == 0)
        {
            return null;
        }

        foreach (var keymap in maps)
        {
            var keybtn = Keyboards.Where(x => x.KeyButton!.Name == keymap.KeyName)
                .FirstOrDefault();
            if (keybtn == null)
            {
                continue;
            }

            var obj = keybtn.KeyButton!.Content as StackPanel;
            // A single-text key gets one string, chosen by the Shift toggle alone; its content
            // stays plain text, so later snapshots still treat it as single-text.
            if (obj == null || obj.Children.Count < 2)
            {
                if (State.ShiftKeyLockOn)
                {
                    keybtn.KeyButton!.Content = keymap.ShiftDisplay;
                }
                else
                {
                    keybtn.KeyButton!.Content = keymap.NoneDisplay;
                }
            }
            else
            {
                (obj?.Children[0] as TextBlock)!.Text = keymap.ShiftDisplay;
                (obj?.Children[1] as TextBlock)!.Text = keymap.NoneDisplay;
                // Both labels are written and only their visibility switches, so ShiftDisplay can
                // flip them later without needing the map.
                keybtn.KeyButton.ToolTip = "Shift Display: " + keymap.ShiftDisplay + " None Display: " + keymap.NoneDisplay;

                if (State.ShiftKeyLockOn)
                {
                    (obj?.Children[0] as TextBlock)!.Visibility = Visibility.Visible;
                    (obj?.Children[1] as TextBlock)!.Visibility = Visibility.Hidden;
                }
                else
                {
                    (obj?.Children[0] as TextBlock)!.Visibility = Visibility.Hidden;
                    (obj?.Children[1] as TextBlock)!.Visibility = Visibility.Visible;
                }
            }
        }

        return maps;
    }

    /// <summary>
    /// Pairs each XAML button with the key it sends. SetTheMap and TakeSnapShot match on the
    /// button's own Name, while the Key set here is what gets sent and what UI_UpdateWithKeyPress
    /// searches. Both Alt buttons share Keys.Alt, so that search finds keyLeftAlter first. Call
    /// this only once, because a second call duplicates every entry.
    /// </summary>
    public void LoadKeysWithEvent()
    {
        Keyboards.Add(new ButtonMapStrokeStyle(keyEsc, new VirtualKeyArgs(KeyType.Command) { Name = "keyEsc", Key = System.Windows.Forms.Keys.Escape }));
        Keyboards.Add(new ButtonMapStrokeStyle(keyF1, new VirtualKeyArgs(KeyType.Function) { Name = "keyF1", Key = System.Windows.Forms.Keys.F1 }));
        Keyboards.Add(new ButtonMapStrokeStyle(keyF2, new VirtualKeyArgs(KeyType.Function) { Name = "keyF2", Key = System.Windows.Forms.Keys.F2 }));
        Keyboards.Add(new ButtonMapStrokeStyle(keyF3, new VirtualKeyArgs(KeyType.Function) { Name = "keyF3", Key = System.Windows.Forms.Keys.F3 }));
        Keyboards.Add(new ButtonMapStrokeStyle(keyF4, new VirtualKeyArgs(KeyType.Function) { Name = "keyF4", Key = System.Windows.Forms.Keys.F4 }));
        Keyboards.Add(new ButtonMapStrokeStyle(keyF5, new VirtualKeyArgs(KeyType.Function) { Name = "keyF5", Key = System.Windows.Forms.Keys.F5 }));
        Keyboards.Add(new ButtonMapStrokeStyle(keyF6, new VirtualKeyArgs(KeyType.Function) { Name = "keyF6", Key = System.Windows.Forms.Keys.F6 }));
        Keyboards.Add(new ButtonMapStrokeStyle(keyF7, new VirtualKeyArgs(KeyType.Function) { Name = "keyF7", Key = System.Windows.Forms.Keys.F7 }));
        Keyboards.Add(new ButtonMapStrokeStyle(keyF8, new VirtualKeyArgs(KeyType.Function) { Name = "keyF8", Key = System.Windows.Forms.Keys.F8 }));
        Keyboards.Add(new ButtonMapStrokeStyle(keyF9, new VirtualKeyArgs(KeyType.Function) { Name = "keyF9", Key = System.Windows.Forms.Keys.F9 }));
        Keyboards.Add(new ButtonMapStrokeStyle(keyF10, new VirtualKeyArgs(KeyType.Function) { Name = "keyF10", Key = System.Windows.Forms.Keys.F10 }));
        Keyboards.Add(new ButtonMapStrokeStyle(keyF11, new VirtualKeyArgs(KeyType.Function) { Name = "keyF11", Key = System.Windows.Forms.Keys.F11 }));
        Keyboards.Add(new ButtonMapStrokeStyle(keyF12, new VirtualKeyArgs(KeyType.Function) { Name = "keyF12", Key = System.Windows.Forms.Keys.F12 }));
        Keyboards.Add(new ButtonMapStrokeStyle(keySMinus, new VirtualKeyArgs('-') { Name = "keySMinus", Key = System.Windows.Forms.Keys.OemMinus }));
        Keyboards.Add(new ButtonMapStrokeStyle(keySPlus, new VirtualKeyArgs('+') { Name = "keySPlus", Key = System.Windows.Forms.Keys.Oemplus }));
        Keyboards.Add(new ButtonMapStrokeStyle(keyTile, new VirtualKeyArgs('~') { Name = "keyTile", Key = System.Windows.Forms.Keys.Oemtilde }));
        Keyboards.Add(new ButtonMapStrokeStyle(keyD1, new VirtualKeyArgs('1') { Name = "keyD1", Key = System.Windows.Forms.Keys.D1 }));
        Keyboards.Add(new ButtonMapStrokeStyle(keyD2, new VirtualKeyArgs('2') { Name = "keyD2", Key = System.Windows.Forms.Keys.D2 }));
        Keyboards.Add(new ButtonMapStrokeStyle(keyD3, new VirtualKeyArgs('3') { Name = "keyD3", Key = System.Windows.Forms.Keys.D3 }));
        Keyboards.Add(new ButtonMapStrokeStyle(keyD4, new VirtualKeyArgs('4') { Name = "keyD4", Key = System.Windows.Forms.Keys.D4 }));
        Keyboards.Add(new ButtonMapStrokeStyle(keyD5, new VirtualKeyArgs('5') { Name = "keyD5", Key = System.Windows.Forms.Keys.D5 }));
        Keyboards.Add(new ButtonMapStrokeStyle(keyD6, new VirtualKeyArgs('6') { Name = "keyD6", Key = System.Windows.Forms.Keys.D6 }));
        Keyboards.Add(new ButtonMapStrokeStyle(keyD7, new VirtualKeyArgs('7') { Name = "keyD7", Key = System.Windows.Forms.Keys.D7 }));
        Keyboards.Add(new ButtonMapStrokeStyle(keyD8, new VirtualKeyArgs('8') { Name = "keyD8", Key = System.Windows.Forms.Keys.D8 }));
        Keyboards.Add(new ButtonMapStrokeStyle(keyD9, new VirtualKeyArgs('9') { Name = "keyD9", Key = System.Windows.Forms.Keys.D9 }));
        Keyboards.Add(new ButtonMapStrokeStyle(keyD0, new VirtualKeyArgs('0') { Name = "keyD0", Key = System.Windows.Forms.Keys.D0 }));
        Keyboards.Add(new ButtonMapStrokeStyle(keyMinus, new VirtualKeyArgs('-') { Name = "keyMinus", Key = System.Windows.Forms.Keys.Subtract }));
        Keyboards.Add(new ButtonMapStrokeStyle(keyPlus, new VirtualKeyArgs('+') { Name = "keyPlus", Key = System.Windows.Forms.Keys.Add }));
        Keyboards.Add(new ButtonMapStrokeStyle(keyBackspace, new VirtualKeyArgs(KeyType.Function) { Name = "keyBackspace", Key = System.Windows.Forms.Keys.Back }));
        Keyboards.Add(new ButtonMapStrokeStyle(keyTab, new VirtualKeyArgs('\t') { Name = "keyTab", Key = System.Windows.Forms.Keys.Tab }));
        Keyboards.Add(new ButtonMapStrokeStyle(keyQ, new VirtualKeyArgs('q') { Name = "keyQ", Key = System.Windows.Forms.Keys.Q }));
        Keyboards.Add(new ButtonMapStrokeStyle(keyW, new VirtualKeyArgs('w') { Name = "keyW", Key = System.Windows.Forms.Keys.W }));
        Keyboards.Add(new ButtonMapStrokeStyle(keyE, new VirtualKeyArgs('e') { Name = "keyE", Key = System.Windows.Forms.Keys.E }));
        Keyboards.Add(new ButtonMapStrokeStyle(keyR, new VirtualKeyArgs('r') { Name = "keyR", Key = System.Windows.Forms.Keys.R }));
        Keyboards.Add(new ButtonMapStrokeStyle(keyT, new VirtualKeyArgs('t') { Name = "keyT", Key = System.Windows.Forms.Keys.T }));
        Keyboards.Add(new ButtonMapStrokeStyle(keyY, new VirtualKeyArgs('y') { Name = "keyY", Key = System.Windows.Forms.Keys.Y }));
        Keyboards.Add(new ButtonMapStrokeStyle(keyU, new VirtualKeyArgs('u') { Name = "keyU", Key = System.Windows.Forms.Keys.U }));
        Keyboards.Add(new ButtonMapStrokeStyle(keyI, new VirtualKeyArgs('i') { Name = "keyI", Key = System.Windows.Forms.Keys.I }));
        Keyboards.Add(new ButtonMapStrokeStyle(keyO, new VirtualKeyArgs('o') { Name = "keyO", Key = System.Windows.Forms.Keys.O }));
        Keyboards.Add(new ButtonMapStrokeStyle(keyP, new VirtualKeyArgs('p') { Name = "keyP", Key = System.Windows.Forms.Keys.P }));
        Keyboards.Add(new ButtonMapStrokeStyle(keyBracket30, new VirtualKeyArgs('{') { Name = "keyBracket30", Key = System.Windows.Forms.Keys.OemOpenBrackets }));
        Keyboards.Add(new ButtonMapStrokeStyle(keyBracket31, new VirtualKeyArgs('}') { Name = "keyBracket31", Key = System.Windows.Forms.Keys.OemCloseBrackets }));
        Keyboards.Add(new ButtonMapStrokeStyle(keyPipe, new VirtualKeyArgs('|') { Name = "keyPipe", Key = System.Windows.Forms.Keys.OemPipe }));
        // Modifier buttons stay in this list, so besides their own XAML Click handler they also
        // receive the shared click and send their key.
        Keyboards.Add(new ButtonMapStrokeStyle(keyCaps, new VirtualKeyArgs(KeyType.Command) { Name = "keyCaps", Key = System.Windows.Forms.Keys.Capital }));
        Keyboards.Add(new ButtonMapStrokeStyle(keyA, new VirtualKeyArgs('a') { Name = "keyA", Key = System.Windows.Forms.Keys.A }));
        Keyboards.Add(new ButtonMapStrokeStyle(keyS, new VirtualKeyArgs('s') { Name = "keyS", Key = System.Windows.Forms.Keys.S }));
        Keyboards.Add(new ButtonMapStrokeStyle(keyD, new VirtualKeyArgs('d') { Name = "keyD", Key = System.Windows.Forms.Keys.D }));
        Keyboards.Add(new ButtonMapStrokeStyle(keyF, new VirtualKeyArgs('f') { Name = "keyF", Key = System.Windows.Forms.Keys.F }));
        Keyboards.Add(new ButtonMapStrokeStyle(keyG, new VirtualKeyArgs('g') { Name = "keyG", Key = System.Windows.Forms.Keys.G }));
        Keyboards.Add(new ButtonMapStrokeStyle(keyH, new VirtualKeyArgs('h') { Name = "keyH", Key = System.Windows.Forms.Keys.H }));
        Keyboards.Add(new ButtonMapStrokeStyle(keyJ, new VirtualKeyArgs('j') { Name = "keyJ", Key = System.Windows.Forms.Keys.J }));
        Keyboards.Add(new ButtonMapStrokeStyle(keyK, new VirtualKeyArgs('k') { Name = "keyK", Key = System.Windows.Forms.Keys.K }));
        Keyboards.Add(new ButtonMapStrokeStyle(keyL, new VirtualKeyArgs('l') { Name = "keyL", Key = System.Windows.Forms.Keys.L }));
        Keyboards.Add(new ButtonMapStrokeStyle(keyColon, new VirtualKeyArgs(':') { Name = "keyColon", Key = System.Windows.Forms.Keys.OemSemicolon }));
        Keyboards.Add(new ButtonMapStrokeStyle(keyQuot, new VirtualKeyArgs('\'') { Name = "keyQuot", Key = System.Windows.Forms.Keys.OemQuotes }));
        Keyboards.Add(new ButtonMapStrokeStyle(keyEnter, new VirtualKeyArgs('\n') { Name = "keyEnter", Key = System.Windows.Forms.Keys.Return }));
        Keyboards.Add(new ButtonMapStrokeStyle(keyLeftShift, new VirtualKeyArgs(KeyType.Command) { Name = "keyLeftShift", Key = System.Windows.Forms.Keys.LShiftKey }));
        Keyboards.Add(new ButtonMapStrokeStyle(keyZ, new VirtualKeyArgs('z') { Name = "keyZ", Key = System.Windows.Forms.Keys.Z }));
        Keyboards.Add(new ButtonMapStrokeStyle(keyX, new VirtualKeyArgs('x') { Name = "keyX", Key = System.Windows.Forms.Keys.X }));
        Keyboards.Add(new ButtonMapStrokeStyle(keyC, new VirtualKeyArgs('c') { Name = "keyC", Key = System.Windows.Forms.Keys.C }));
        Keyboards.Add(new ButtonMapStrokeStyle(keyV, new VirtualKeyArgs('v') { Name = "keyV", Key = System.Windows.Forms.Keys.V }));
        Keyboards.Add(new ButtonMapStrokeStyle(keyB, new VirtualKeyArgs('b') { Name = "keyB", Key = System.Windows.Forms.Keys.B }));
        Keyboards.Add(new ButtonMapStrokeStyle(keyN, new VirtualKeyArgs('n') { Name = "keyN", Key = System.Windows.Forms.Keys.N }));
        Keyboards.Add(new ButtonMapStrokeStyle(keyM, new VirtualKeyArgs('m') { Name = "keyM", Key = System.Windows.Forms.Keys.M }));
        Keyboards.Add(new ButtonMapStrokeStyle(keyComma, new VirtualKeyArgs(',') { Name = "keyComma", Key = System.Windows.Forms.Keys.Oemcomma }));
        Keyboards.Add(new ButtonMapStrokeStyle(keyDot, new VirtualKeyArgs('.') { Name = "keyDot", Key = System.Windows.Forms.Keys.OemPeriod }));
        Keyboards.Add(new ButtonMapStrokeStyle(keyQuestion, new VirtualKeyArgs('?') { Name = "keyQuestion", Key = System.Windows.Forms.Keys.OemQuestion }));
        Keyboards.Add(new ButtonMapStrokeStyle(keyRightShift, new VirtualKeyArgs(KeyType.Command) { Name = "keyRightShift", Key = System.Windows.Forms.Keys.RShiftKey }));
        Keyboards.Add(new ButtonMapStrokeStyle(keyLeftControl, new VirtualKeyArgs(KeyType.Command) { Name = "keyLeftControl", Key = System.Windows.Forms.Keys.LControlKey }));
        Keyboards.Add(new ButtonMapStrokeStyle(keyFunction, new VirtualKeyArgs(KeyType.Command) { Name = "keyFunction", Key = System.Windows.Forms.Keys.Execute }));
        Keyboards.Add(new ButtonMapStrokeStyle(keyWindow, new VirtualKeyArgs(KeyType.Command) { Name = "keyWindow", Key = System.Windows.Forms.Keys.LWin }));
        Keyboards.Add(new ButtonMapStrokeStyle(keyLeftAlter, new VirtualKeyArgs(KeyType.Command) { Name = "keyLeftAlter", Key = System.Windows.Forms.Keys.Alt }));
        Keyboards.Add(new ButtonMapStrokeStyle(keySpace, new VirtualKeyArgs(' ') { Name = "keySpace", Key = System.Windows.Forms.Keys.Space }));
        Keyboards.Add(new ButtonMapStrokeStyle(keyRightAlter, new VirtualKeyArgs(KeyType.Command) { Name = "keyRightAlter", Key = System.Windows.Forms.Keys.Alt }));
        Keyboards.Add(new ButtonMapStrokeStyle(keyRightControl, new VirtualKeyArgs(KeyType.Command) { Name = "keyRightControl", Key = System.Windows.Forms.Keys.Control }));
    }

    /// <summary>
    /// Order matters: the buttons must be registered before ActivateMe binds them, and ShiftDisplay
    /// then sets every label from the initial toggle state, with everything off.
    /// </summary>
    public void StartUp()
    {
        LoadKeysWithEvent();

        Closing += (s, e) =>
        {
            // Closing is cancelled and the window is hidden instead, so the same instance can be
            // shown again with its state and bindings intact.
            e.Cancel = true;
            Hide();
        };


        // Closed can only follow a close that was not cancelled; it releases the key bindings
        // through CloseUp.
        Closed += MainWindow_Closed;

        ActivateMe();
        ShiftDisplay();
    }

    /// <summary>
    /// Unbinds the keys and marks the window as closed up; a second call only unbinds again, which
    /// has no effect.
    /// </summary>
    public void CloseUp()
    {
        // Win32 Close Up
        DeactivateMe();

        if (!_disposed)
        {
            _disposed = true;
        }
    }

    public void BindKeyEvent()
    {
        foreach (var keybtn in Keyboards)
        {
            keybtn.KeyButton!.Click += click;
        }
    }
    public void UnBindKeyEvent()
    {
        foreach (var keybtn in Keyboards)
        {
            keybtn.KeyButton!.Click -= click;
        }
    }

    /// <summary>
    /// Reads the physical keyboard. Each modifier is compared for equality with ModifierKeys, so a
    /// flag is true only when that modifier is held alone: holding Shift and Ctrl together gives
    /// both false. ModifierKeys reports only Shift, Control and Alt, so NumLockOn comes out false
    /// here.
    /// </summary>
    public KeyBoardState GetNativeState()
    {
        KeyBoardState state = new()
        {
            AltKeyLockOn = System.Windows.Forms.Control.ModifierKeys == System.Windows.Forms.Keys.Alt,
            CapsLockOn = KeyPressState.IsPressed(System.Windows.Forms.Keys.CapsLock),
            ControlKeyLockOn = System.Windows.Forms.Control.ModifierKeys == System.Windows.Forms.Keys.Control,
            NumLockOn = System.Windows.Forms.Control.ModifierKeys == System.Windows.Forms.Keys.NumLock,
            ShiftKeyLockOn = System.Windows.Forms.Control.ModifierKeys == System.Windows.Forms.Keys.Shift,
        };

        return state;
    }

    /// <summary>
    /// Reads the on-screen toggles; either the left or the right button turns a modifier on. Num
    /// Lock has no button, so it is always false.
    /// </summary>
    public KeyBoardState GetVirtualKeyBoardState()
    {
        KeyBoardState state = new()
        {
            AltKeyLockOn = this.GetButtonState(this.keyLeftAlter) || this.GetButtonState(this.keyRightAlter),
            CapsLockOn = this.GetButtonState(this.keyCaps),
            ControlKeyLockOn = this.GetButtonState(this.keyLeftControl) || this.GetButtonState(this.keyRightControl),
            NumLockOn = false,
            ShiftKeyLockOn = this.GetButtonState(this.keyLeftShift) || this.GetButtonState(this.keyRightShift)
        };

        return state;
    }

    /// <summary>
    /// Starts from the physical keyboard state, using the same exact-match rule as GetNativeState,
    /// then stamps the current target handle and title onto it.
    /// </summary>
    public VirtualKeyArgs GetKeyboardStatus(System.Windows.Forms.Keys key, KeySourceProvider source = KeySourceProvider.Native)
    {
        VirtualKeyArgs lp = new()
        {
            Alt = System.Windows.Forms.Control.ModifierKeys == System.Windows.Forms.Keys.Alt,
            Caps = KeyPressState.IsPressed(System.Windows.Forms.Keys.CapsLock),
            Ctl = System.Windows.Forms.Control.ModifierKeys == System.Windows.Forms.Keys.Control,
            Numlock = System.Windows.Forms.Control.ModifierKeys == System.Windows.Forms.Keys.NumLock,
            Shift = System.Windows.Forms.Control.ModifierKeys == System.Windows.Forms.Keys.Shift,
            Key = key
        };

        lp.WindowHandle = TargetWindowHandle;
        lp.WindowTitle = TargetWindowTitle;

        return lp;
    }

    #region OnScreen Visual Effect
    /// <summary>
    /// Lights the first button whose key matches; a true state forces it on, and false toggles it.
    /// </summary>
    private void UI_UpdateWithKeyPress(System.Windows.Forms.Keys key
        , bool state)
    {
        var btn = Keyboards.Where(x => x.PressedEvent.Key == key)
            .Select(x => x.KeyButton)
            .FirstOrDefault();
        if (btn != null)
        {
            ToggleButtonState(btn, state);
        }
    }

    /// <summary>
    /// The first read creates the KeyPressState in Tag and records the current background, so a
    /// later toggle can restore it; a fresh button reads as off.
    /// </summary>
    private bool GetButtonState(Button button)
    {
        if (button == null)
            return false;

        if (button.Tag == null)
        {
            button.Tag = new KeyPressState
            {
                CurrentBackground = button.Background,
                PreviousBackground = button.Background
            };
        }

        KeyPressState kstate = (button.Tag as KeyPressState)!;
        return kstate!.OnState;
    }

    /// <summary>
    /// Turns the button on when it is off or when on is forced, saving the current background and
    /// painting the button Cornsilk; otherwise it restores the saved background and turns the
    /// button off. Returns the new state: a first click on Caps returns true and a second returns
    /// false.
    /// </summary>
    private bool ToggleButtonState(Button button, bool pressedStateOnOff = false)
    {
        if (button.Tag == null)
        {
            button.Tag = new KeyPressState
            {
                CurrentBackground = button.Background,
                PreviousBackground = button.Background
            };
        }

        KeyPressState? kstate = button.Tag as KeyPressState;
        if (kstate!.OnState == false || pressedStateOnOff == true)
        {
            kstate.PreviousBackground = button.Background;
            kstate.CurrentBackground = System.Windows.Media.Brushes.Cornsilk;
            button.Background = kstate.CurrentBackground;
            kstate.OnState = true;
        }
        else
        {
            button.Background = kstate.PreviousBackground;
            kstate.OnState = false;
        }
        return kstate.OnState;
    }
    #endregion
    #region Button Event

    private void MainWindow_Closed(object? sender, EventArgs e)
    {
        CloseUp();
    }

    private void MainWindow_OnKeyTranslated(object sender, TranslatedKey e)
    {
    }

    private void MainWindow_KeyboardKeyChanged(object sender, VirtualKeyArgs e)
    {
        UI_UpdateWithKeyPress(e.Key, false);
    }

    /// <summary>
    /// In normal mode the key is sent. In design edit mode the assignment dialog opens modally for
    /// the clicked key, with LoadedAvro as its maps. Marking the event handled stops it from
    /// bubbling up to the key's parents.
    /// </summary>
    private void VirtualKey_Click(object sender, RoutedEventArgs e)
    {
        Button btn = (Button)sender;
        if (btn == null) return;

        if (IsDesignEditing == false)
        {
            ConsumeButtonKeyHit(btn);
        }
        else
        {
            var pressedEvent = Keyboards
            .Where(x => x.KeyButton == btn)
            .Select(x => x.PressedEvent).FirstOrDefault();

            var window = new SetupKeyAssignmentWindow
            {
                Maps = LoadedAvro!,
                SelectedPressedKey = pressedEvent!
            };

            window.ShowDialog();
        }
        e.Handled = true;
    }

    /// <summary>
    /// Requires ContextManager to be set. Nothing is sent when it reports no window context or when
    /// the button is not registered.
    /// </summary>
    public void ConsumeButtonKeyHit(Button button)
    {
        if (ContextManager!.IsWindowsContextAvailable() == false)
            return;

        var pressedEvent = Keyboards
            .Where(x => x.KeyButton == button)
            .Select(x => x.PressedEvent).FirstOrDefault();

        if (pressedEvent != null)
        {
            var keyboardState = GetVirtualKeyBoardState();
            VirtualKeyArgs keyArgs = GetKeyboardStatus(pressedEvent!.Key, KeySourceProvider.OnScreen);

            // Shift is sent as on when either Shift or Caps is toggled, so Caps on with Shift off
            // sends both Shift and Caps as true. Ctl comes from the Control toggles, and Numlock is
            // always false from the toggles.
            keyArgs.Shift = keyboardState.ShiftKeyLockOn || keyboardState.CapsLockOn;
            keyArgs.Ctl = keyboardState.ControlKeyLockOn;
            keyArgs.Caps = keyboardState.CapsLockOn;
            keyArgs.Numlock = keyboardState.NumLockOn;
            keyArgs.Alt = keyboardState.AltKeyLockOn;
            keyArgs.WindowHandle = TargetWindowHandle;
            keyArgs.Handled = false;
            // Shows the key code and its cast to char; for example, Keys.Q gives 81 and Q.
            txtPressedKeyCode.Text = ((int)pressedEvent.Key).ToString() ?? "";
            txtPressedKeyChar.Text = ((char)pressedEvent.Key).ToString() ?? "";
            // Nothing is sent when there is no current context window.
            ContextManager.CurrentContextWindow?.EventHub.ConsumeKey(keyArgs, true);
        }
    }

    /// <summary>
    /// The toggle result is stored, then ShiftDisplay rebuilds State from the buttons and relabels
    /// the keys.
    /// </summary>
    private void keyCaps_Click(object sender, RoutedEventArgs e)
    {
        Button btn = (Button)sender;
        if (btn == null) return;
        State.CapsLockOn = ToggleButtonState(btn);
        ShiftDisplay();
    }

    private void keyRightShift_Click(object sender, RoutedEventArgs e)
    {
        Button btn = (Button)sender;
        if (btn == null) return;
        State.ShiftKeyLockOn = ToggleButtonState(btn);
        ShiftDisplay();
    }

    /// <summary>
    /// Both Shift buttons share ShiftKeyLockOn. With left and right both on, turning left off
    /// writes false, but ShiftDisplay then rebuilds it as true from the right button.
    /// </summary>
    private void keyShiftLeft_Click(object sender, RoutedEventArgs e)
    {
        Button btn = (Button)sender;
        if (btn == null) return;
        State.ShiftKeyLockOn = ToggleButtonState(btn);
        ShiftDisplay();
    }

    /// <summary>
    /// Because of the OR, this handler can only turn ControlKeyLockOn on; it drops back to false
    /// only when ShiftDisplay or SetTheMap rebuilds State from the buttons. ConsumeButtonKeyHit
    /// reads the buttons, not this field.
    /// </summary>
    private void keyLeftControl_Click(object sender, RoutedEventArgs e)
    {
        Button btn = (Button)sender;
        if (btn == null) return;
        State.ControlKeyLockOn = ToggleButtonState(btn) || State.ControlKeyLockOn;
    }

    private void keyRightControl_Click(object sender, RoutedEventArgs e)
    {
        Button btn = (Button)sender;
        if (btn == null) return;
        State.ControlKeyLockOn = ToggleButtonState(btn) || State.ControlKeyLockOn;
    }

    /// <summary>
    /// Follows the same rule as the Control handlers: this can only set AltKeyLockOn, which a later
    /// rebuild of State clears when both Alt buttons are off.
    /// </summary>
    private void keyLeftAlter_Click(object sender, RoutedEventArgs e)
    {
        Button btn = (Button)sender;
        if (btn == null) return;
        State.AltKeyLockOn = ToggleButtonState(btn) || State.AltKeyLockOn;
    }

    private void keyRightAlter_Click(object sender, RoutedEventArgs e)
    {
        Button btn = (Button)sender;
        if (btn == null) return;
        State.AltKeyLockOn = ToggleButtonState(btn) || State.AltKeyLockOn;
    }
    #endregion

    private void btnToggle_Click(object sender, RoutedEventArgs e)
    {
    }

    #region UI Logics
    /// <summary>
    /// Rebuilds State from the toggles, then on every two-line key shows child 0, the shifted text,
    /// when Shift or Caps is on, and child 1 otherwise; single-text keys are left alone.
    /// </summary>
    private void ShiftDisplay()
    {
        State = GetVirtualKeyBoardState();
        foreach (var keybtn in Keyboards)
        {
            var obj = keybtn.KeyButton!.Content as StackPanel;
            if (obj == null || obj.Children.Count < 2)
            {
                continue;
            }

            if (State.ShiftKeyLockOn || State.CapsLockOn)
            {
                (obj?.Children[0] as TextBlock)!.Visibility = Visibility.Visible;
                (obj?.Children[1] as TextBlock)!.Visibility = Visibility.Hidden;
            }
            else
            {
                (obj?.Children[0] as TextBlock)!.Visibility = Visibility.Hidden;
                (obj?.Children[1] as TextBlock)!.Visibility = Visibility.Visible;
            }
        }
    }

    private void mnuUnicode_Click(object sender, RoutedEventArgs e)
    {
        mnuLayout_Click(sender, e);
    }

    /// <summary>
    /// Shows the chosen character when the dialog returns true, and shows the availability notice
    /// in every case.
    /// </summary>
    private void mnuLayout_Click(object sender, RoutedEventArgs e)
    {
        var window = new BanglaUnicode { ContextManager = ContextManager };
        if (window.ShowDialog() == true)
        {
            UnicodeInfo selection = window.SelectedKey!;
            MessageBox.Show("Selected char: " + selection.Character);
        }
        MessageBox.Show("Will be available in next version.");
    }

    /// <summary>
    /// Wired to both Checked and Unchecked, so the flag follows the checkbox in both directions.
    /// </summary>
    private void chkIsEditingOn_Checked(object sender, RoutedEventArgs e)
    {
        IsDesignEditing = this.chkIsEditingOn.IsChecked!.GetValueOrDefault();
    }
    #endregion

    /// <summary>
    /// QWERT and any unknown choice restore the snapshot. AVROLIKE loads the layout file once and
    /// reuses the cached list after that. Every choice leaves design edit mode, and errors are
    /// logged rather than thrown.
    /// </summary>
    private void cmbLayout_SelectionChanged(object sender, SelectionChangedEventArgs e)
    {
        try
        {
            if (cmbLayout.SelectedItem == null) return;
            var selected = ((sender as System.Windows.Controls.ComboBox)!.SelectedItem as System.Windows.Controls.ComboBoxItem)!.Content as string;

            if (selected == "QWERT")
            {
                isVirtualKeyboardOn = false;
                IsDesignEditing = false;
                SetTheMap(BackupDefaultEnglish);
            }
            else if (selected == "AVROLIKE")
            {
                IsDesignEditing = false;
                if (LoadedAvro == null || LoadedAvro.Any() == false)
                {
                    LoadedAvro = LoadItFromLayoutFile();
                }
                SetTheMap(LoadedAvro);

                isVirtualKeyboardOn = true;
            }
            else
            {
                isVirtualKeyboardOn = false;
                IsDesignEditing = false;
                SetTheMap(BackupDefaultEnglish);
            }
        }
        catch (Exception ex)
        {
            XZen.Core.Diagnostic.Console.WriteError(ex, persistOut: true);
        }

    }

    /// <summary>
    /// Captured by the constructor and not changed afterwards within this class.
    /// </summary>
    List<KeyMapsLayout> BackupDefaultEnglish = new List<KeyMapsLayout>();
    /// <summary>
    /// Loaded at most once; this same list instance is handed to SetupKeyAssignmentWindow as its
    /// maps.
    /// </summary>
    List<KeyMapsLayout> LoadedAvro = new List<KeyMapsLayout>();

    /// <summary>
    /// The native handle exists only once the window has a source, so it is read here and
    /// registered with the context registry. The AVROLIKE layout is then applied, even though the
    /// combo box starts with no selection.
    /// </summary>
    private void Window_Loaded(object sender, RoutedEventArgs e)
    {
        try
        {
            MyHandle = (uint)new System.Windows.Interop.WindowInteropHelper(this).Handle;
            Setup.Instance.ContextWindowsRegistry!.AddToMyFamily(MyHandle);
            Setup.Instance.ContextWindowsRegistry.OnKeyTranslated += MainWindow_OnKeyTranslated;
            Setup.Instance.ContextWindowsRegistry.OnKeyboardKeyChanged += MainWindow_KeyboardKeyChanged;

            IsDesignEditing = false;
            if (LoadedAvro == null || LoadedAvro.Any() == false)
            {
                LoadedAvro = LoadItFromLayoutFile();
            }
            SetTheMap(LoadedAvro);

            isVirtualKeyboardOn = true;
        }
        catch (Exception ex)
        {
            XZen.Core.Diagnostic.Console.WriteError(ex, persistOut: true);
        }
    }

}
