/*
 * Turns recorded steps into stored objects and readable text. CreateTransaction wraps a
 * transaction name in a Transaction. The string-based CreateActivity matches a command name
 * without regard to case, checks the arguments each command needs, and fills in an Activity. The
 * EventContext-based CreateActivity chooses which context field or recorded value becomes the
 * target and passes the work on. DescribeActivity and FormatTransaction build the display lines.
 * The three command switches list the same commands in the same order, so a new command needs a
 * case in each one to be recorded, routed and shown. Every method logs failures and returns a
 * fallback instead of throwing.
 */
using System;
using zenroTia.Common.Utilities;
using zenroTia.Data.Interface;
using Config = zenroTia.Common.Config;

namespace Recorder
{
    /// <summary>
    /// Format the store and show the data in proper display format
    /// </summary>
    internal static class StepFactory
    {
        /// <summary>
        /// Format the intial store of the transaction
        /// </summary>
        internal static Transaction CreateTransaction(string transactionName)
        {
            // The Transaction is created before the try block, so the caller always receives an
            // object, even when setting the name throws.
            Transaction transaction = new Transaction();
            try
            {
                // The name is assigned as given. A null or empty name is not checked here and is
                // not rejected.
                transaction.Name = transactionName;
            }
            catch (Exception e)
            {
                // The exception is logged and not rethrown, so the caller cannot tell that
                // anything failed. The same Transaction object is still returned below.
                Log.Error("Transaction Store Format Error: " + e.Message);
                Log.Debug(e);
            }
            // This one return covers both success and failure. The method never returns null.
            return transaction;
        }

        /// <summary>
        /// Format the store of the activity
        /// </summary>
        internal static Activity CreateActivity(string commands, string target = null, string value = null)
        {
            // The Activity is filled field by field inside the matching case. When no case
            // matches, or the command is empty, it is returned just as it was constructed, with no
            // command set.
            Activity activity = new Activity();
            // This selector is written only by the cases for element commands such as Click, Type,
            // the waits and the asserts that take a value. Every other case leaves TargetSelector
            // as the constructor set it.
            string targetSelector = "xpath";
            try
            {
                // A null or empty command skips the switch, logs "Invalid Command!", and returns
                // the blank Activity.
                if (!string.IsNullOrEmpty(commands))
                {
                    // Both sides of each comparison are lowercased, so any casing of a command
                    // name matches. The caller's spelling is only used for matching and for the
                    // log message in the default case.
                    string command = commands.ToLower();
                    // Each case tests the command name and also its required arguments. Cases are
                    // tried in order. When a known command arrives with a null target or value,
                    // its own case is skipped and it reaches default, which logs it as not
                    // supported and returns a blank Activity.
                    switch (command)
                    {
                        // The stored Command is always the lowercased constant, never the caller's
                        // text. Stored activities therefore use one spelling, whatever casing was
                        // recorded.
                        case string _ when command.Equals(Config.Commands.Open.ToLower()) && target != null:
                            activity.Command = Config.Commands.Open.ToLower();
                            activity.Target = target;
                            break;
                        // The title checks store only the target. The value argument is ignored
                        // and TargetSelector is not set.
                        case string _ when command.Equals(Config.Commands.AssertTitle.ToLower()) && target != null:
                            activity.Command = Config.Commands.AssertTitle.ToLower();
                            activity.Target = target;
                            break;
                        case string _ when command.Equals(Config.Commands.AssertTitleNotPresent.ToLower()) && target != null:
                            activity.Command = Config.Commands.AssertTitleNotPresent.ToLower();
                            activity.Target = target;
                            break;
                        // AssertText needs both a non-null target and a non-null value. It is
                        // treated as an element command, so TargetSelector is set to the xpath
                        // selector.
                        case string _ when command.Equals(Config.Commands.AssertText.ToLower()) && target != null && value != null:
                            activity.Command = Config.Commands.AssertText.ToLower();
                            activity.Target = target;
                            activity.TargetSelector = targetSelector;
                            activity.Value = value;
                            break;
                        // This case mirrors AssertText: target, selector and value are all
                        // required and stored unchanged.
                        case string _ when command.Equals(Config.Commands.AssertTextNotPresent.ToLower()) && target != null && value != null:
                            activity.Command = Config.Commands.AssertTextNotPresent.ToLower();
                            activity.Target = target;
                            activity.TargetSelector = targetSelector;
                            activity.Value = value;
                            break;
                        // The URL text checks store only the target. A value passed in is dropped,
                        // because this case never reads it.
                        case string _ when command.Equals(Config.Commands.AssertURLTextAvailable.ToLower()) && target != null:
                            activity.Command = Config.Commands.AssertURLTextAvailable.ToLower();
                            activity.Target = target;
                            break;
                        case string _ when command.Equals(Config.Commands.AssertURLTextNotAvailable.ToLower()) && target != null:
                            activity.Command = Config.Commands.AssertURLTextNotAvailable.ToLower();
                            activity.Target = target;
                            break;
                        // The variable assertions follow the element pattern and also set
                        // TargetSelector, even though the description below treats the target as a
                        // variable name.
                        case string _ when command.Equals(Config.Commands.AssertVariableValueExist.ToLower()) && target != null && value != null:
                            activity.Command = Config.Commands.AssertVariableValueExist.ToLower();
                            activity.Target = target;
                            activity.TargetSelector = targetSelector;
                            activity.Value = value;
                            break;
                        case string _ when command.Equals(Config.Commands.AssertVariableValueNotExist.ToLower()) && target != null && value != null:
                            activity.Command = Config.Commands.AssertVariableValueNotExist.ToLower();
                            activity.Target = target;
                            activity.TargetSelector = targetSelector;
                            activity.Value = value;
                            break;
                        // EnumDesktopWindows has no argument guard, so it matches even when target
                        // and value are null. Target is left unset here, unlike ExitFrame and the
                        // navigation commands, which set it to an empty string.
                        case string _ when command.Equals(Config.Commands.EnumDesktopWindows.ToLower()):
                            activity.Command = Config.Commands.EnumDesktopWindows.ToLower();
                            break;
                        // File, process and desktop-window commands store the target as a plain
                        // string with no selector.
                        case string _ when command.Equals(Config.Commands.AssertFileAvailable.ToLower()) && target != null:
                            activity.Command = Config.Commands.AssertFileAvailable.ToLower();
                            activity.Target = target;
                            break;
                        case string _ when command.Equals(Config.Commands.AssertFileNotAvailable.ToLower()) && target != null:
                            activity.Command = Config.Commands.AssertFileNotAvailable.ToLower();
                            activity.Target = target;
                            break;
                        case string _ when command.Equals(Config.Commands.AssertProcessRunningByName.ToLower()) && target != null:
                            activity.Command = Config.Commands.AssertProcessRunningByName.ToLower();
                            activity.Target = target;
                            break;
                        case string _ when command.Equals(Config.Commands.AssertProcessNotRunningByName.ToLower()) && target != null:
                            activity.Command = Config.Commands.AssertProcessNotRunningByName.ToLower();
                            activity.Target = target;
                            break;
                        case string _ when command.Equals(Config.Commands.StopProcessByName.ToLower()) && target != null:
                            activity.Command = Config.Commands.StopProcessByName.ToLower();
                            activity.Target = target;
                            break;
                        case string _ when command.Equals(Config.Commands.AssertDesktopWindowExistByTitle.ToLower()) && target != null:
                            activity.Command = Config.Commands.AssertDesktopWindowExistByTitle.ToLower();
                            activity.Target = target;
                            break;
                        case string _ when command.Equals(Config.Commands.AssertDesktopWindowNotExistByTitle.ToLower()) && target != null:
                            activity.Command = Config.Commands.AssertDesktopWindowNotExistByTitle.ToLower();
                            activity.Target = target;
                            break;
                        case string _ when command.Equals(Config.Commands.CloseDesktopWindowByTitle.ToLower()) && target != null:
                            activity.Command = Config.Commands.CloseDesktopWindowByTitle.ToLower();
                            activity.Target = target;
                            break;
                        // The file-writing commands need a target, but their value is optional.
                        case string _ when command.Equals(Config.Commands.CreateFile.ToLower()) && target != null:
                            activity.Command = Config.Commands.CreateFile.ToLower();
                            activity.Target = target;
                            // An empty value is left unset instead of being stored as "". So ""
                            // and null give the same Activity for CreateFile,
                            // CreateOrOverwriteFile and OpenFile.
                            if (!string.IsNullOrEmpty(value))
                            {
                                activity.Value = value;
                            }
                            break;
                        case string _ when command.Equals(Config.Commands.CreateOrOverwriteFile.ToLower()) && target != null:
                            activity.Command = Config.Commands.CreateOrOverwriteFile.ToLower();
                            activity.Target = target;
                            if (!string.IsNullOrEmpty(value))
                            {
                                activity.Value = value;
                            }
                            break;
                        case string _ when command.Equals(Config.Commands.OpenFile.ToLower()) && target != null:
                            activity.Command = Config.Commands.OpenFile.ToLower();
                            activity.Target = target;
                            if (!string.IsNullOrEmpty(value))
                            {
                                activity.Value = value;
                            }
                            break;
                        // DeleteFile takes no content, so any value passed in is ignored.
                        case string _ when command.Equals(Config.Commands.DeleteFile.ToLower()) && target != null:
                            activity.Command = Config.Commands.DeleteFile.ToLower();
                            activity.Target = target;
                            break;
                        // Click, ImplicitClick, Submit, DoubleClick, ClickAt and MouseOver all
                        // store the target with the xpath selector and no value.
                        case string _ when command.Equals(Config.Commands.Click.ToLower()) && target != null:
                            activity.Command = Config.Commands.Click.ToLower();
                            activity.Target = target;
                            activity.TargetSelector = targetSelector;
                            break;
                        case string _ when command.Equals(Config.Commands.ImplicitClick.ToLower()) && target != null:
                            activity.Command = Config.Commands.ImplicitClick.ToLower();
                            activity.Target = target;
                            activity.TargetSelector = targetSelector;
                            break;
                        case string _ when command.Equals(Config.Commands.Submit.ToLower()) && target != null:
                            activity.Command = Config.Commands.Submit.ToLower();
                            activity.Target = target;
                            activity.TargetSelector = targetSelector;
                            break;
                        // The guard checks only for null, so an empty value passes. For example,
                        // Type with target "//input" and value "" is stored, but DescribeActivity
                        // returns an empty string for it.
                        case string _ when command.Equals(Config.Commands.Type.ToLower()) && target != null && value != null:
                            activity.Command = Config.Commands.Type.ToLower();
                            activity.Target = target;
                            activity.TargetSelector = targetSelector;
                            activity.Value = value;
                            break;
                        case string _ when command.Equals(Config.Commands.ImplicitType.ToLower()) && target != null && value != null:
                            activity.Command = Config.Commands.ImplicitType.ToLower();
                            activity.Target = target;
                            activity.TargetSelector = targetSelector;
                            activity.Value = value;
                            break;
                        // This is the only case that changes the value before storing it.
                        case string _ when command.Equals(Config.Commands.TypeWithEncrypt.ToLower()) && target != null && value != null:
                            activity.Command = Config.Commands.TypeWithEncrypt.ToLower();
                            activity.Target = target;
                            activity.TargetSelector = targetSelector;
                            // The value is stored in the form Config.Crypt.Encrypt returns, not as
                            // typed. If Encrypt throws, the catch below returns this Activity with
                            // Command, Target and TargetSelector already set and Value left unset.
                            activity.Value = Config.Crypt.Encrypt(value);
                            break;
                        case string _ when command.Equals(Config.Commands.Select.ToLower()) && target != null && value != null:
                            activity.Command = Config.Commands.Select.ToLower();
                            activity.Target = target;
                            activity.TargetSelector = targetSelector;
                            activity.Value = value;
                            break;
                        // Sendkeys is guarded on value alone. It is the only command where a key
                        // press can be recorded without any target element.
                        case string _ when command.Equals(Config.Commands.Sendkeys.ToLower()) && value != null:
                            activity.Command = Config.Commands.Sendkeys.ToLower();
                            // A null or empty target is treated as "no element". The selector is
                            // set only when there is a real target to pair it with.
                            if (!string.IsNullOrEmpty(target))
                            {
                                activity.Target = target;
                                activity.TargetSelector = targetSelector;
                            }
                            else
                            {
                                // An empty string is stored instead of leaving Target unset, so
                                // later code reading Target gets "" rather than null for a key
                                // press with no target.
                                activity.Target = string.Empty;
                            }
                            activity.Value = value;
                            break;
                        // Window and frame commands store the target without a selector. For these
                        // commands the target is an identifier, not an element path.
                        case string _ when command.Equals(Config.Commands.SelectWindow.ToLower()) && target != null:
                            activity.Command = Config.Commands.SelectWindow.ToLower();
                            activity.Target = target;
                            break;
                        case string _ when command.Equals(Config.Commands.CloseWindow.ToLower()) && target != null:
                            activity.Command = Config.Commands.CloseWindow.ToLower();
                            activity.Target = target;
                            break;
                        case string _ when command.Equals(Config.Commands.SelectFrame.ToLower()) && target != null:
                            activity.Command = Config.Commands.SelectFrame.ToLower();
                            activity.Target = target;
                            break;
                        // ExitFrame has no argument guard and sets Target to "". Any target passed
                        // in is discarded.
                        case string _ when command.Equals(Config.Commands.ExitFrame.ToLower()):
                            activity.Command = Config.Commands.ExitFrame.ToLower();
                            activity.Target = string.Empty;
                            break;
                        case string _ when command.Equals(Config.Commands.Scroll.ToLower()) && target != null:
                            activity.Command = Config.Commands.Scroll.ToLower();
                            activity.Target = target;
                            break;
                        // The pause length is kept as text in Target with no parsing, so a
                        // non-numeric value is stored as it is.
                        case string _ when command.Equals(Config.Commands.Pause.ToLower()) && target != null:
                            activity.Command = Config.Commands.Pause.ToLower();
                            activity.Target = target;
                            break;
                        case string _ when command.Equals(Config.Commands.DoubleClick.ToLower()) && target != null:
                            activity.Command = Config.Commands.DoubleClick.ToLower();
                            activity.Target = target;
                            activity.TargetSelector = targetSelector;
                            break;
                        case string _ when command.Equals(Config.Commands.ClearAndType.ToLower()) && target != null && value != null:
                            activity.Command = Config.Commands.ClearAndType.ToLower();
                            activity.Target = target;
                            activity.TargetSelector = targetSelector;
                            activity.Value = value;
                            break;
                        case string _ when command.Equals(Config.Commands.ClickAt.ToLower()) && target != null:
                            activity.Command = Config.Commands.ClickAt.ToLower();
                            activity.Target = target;
                            activity.TargetSelector = targetSelector;
                            break;
                        case string _ when command.Equals(Config.Commands.MouseOver.ToLower()) && target != null:
                            activity.Command = Config.Commands.MouseOver.ToLower();
                            activity.Target = target;
                            activity.TargetSelector = targetSelector;
                            break;
                        // The wait commands need a value as well as a target. DescribeActivity
                        // shows this value as the timeout in seconds.
                        case string _ when command.Equals(Config.Commands.WaitForElementPresent.ToLower()) && target != null && value != null:
                            activity.Command = Config.Commands.WaitForElementPresent.ToLower();
                            activity.Target = target;
                            activity.TargetSelector = targetSelector;
                            activity.Value = value;
                            break;
                        case string _ when command.Equals(Config.Commands.WaitForElementNotPresent.ToLower()) && target != null && value != null:
                            activity.Command = Config.Commands.WaitForElementNotPresent.ToLower();
                            activity.Target = target;
                            activity.TargetSelector = targetSelector;
                            activity.Value = value;
                            break;
                        case string _ when command.Equals(Config.Commands.WaitForElementVisible.ToLower()) && target != null && value != null:
                            activity.Command = Config.Commands.WaitForElementVisible.ToLower();
                            activity.Target = target;
                            activity.TargetSelector = targetSelector;
                            activity.Value = value;
                            break;
                        case string _ when command.Equals(Config.Commands.WaitForElementInvisible.ToLower()) && target != null && value != null:
                            activity.Command = Config.Commands.WaitForElementInvisible.ToLower();
                            activity.Target = target;
                            activity.TargetSelector = targetSelector;
                            activity.Value = value;
                            break;
                        case string _ when command.Equals(Config.Commands.WaitForElementEnable.ToLower()) && target != null && value != null:
                            activity.Command = Config.Commands.WaitForElementEnable.ToLower();
                            activity.Target = target;
                            activity.TargetSelector = targetSelector;
                            activity.Value = value;
                            break;
                        case string _ when command.Equals(Config.Commands.WaitForElementDisable.ToLower()) && target != null && value != null:
                            activity.Command = Config.Commands.WaitForElementDisable.ToLower();
                            activity.Target = target;
                            activity.TargetSelector = targetSelector;
                            activity.Value = value;
                            break;
                        // GoBack, GoForward and RefreshPage ignore both arguments and set Target
                        // to an empty string.
                        case string _ when command.Equals(Config.Commands.GoBack.ToLower()):
                            activity.Command = Config.Commands.GoBack.ToLower();
                            activity.Target = string.Empty;
                            break;
                        case string _ when command.Equals(Config.Commands.GoForward.ToLower()):
                            activity.Command = Config.Commands.GoForward.ToLower();
                            activity.Target = string.Empty;
                            break;
                        case string _ when command.Equals(Config.Commands.GoToUrl.ToLower()) && target != null:
                            activity.Command = Config.Commands.GoToUrl.ToLower();
                            activity.Target = target;
                            break;
                        case string _ when command.Equals(Config.Commands.RefreshPage.ToLower()):
                            activity.Command = Config.Commands.RefreshPage.ToLower();
                            activity.Target = string.Empty;
                            break;
                        // StoreText and StoreValue keep the element in Target and, as
                        // DescribeActivity shows, the variable name in Value.
                        case string _ when command.Equals(Config.Commands.StoreText.ToLower()) && target != null && value != null:
                            activity.Command = Config.Commands.StoreText.ToLower();
                            activity.Target = target;
                            activity.TargetSelector = targetSelector;
                            activity.Value = value;
                            break;
                        case string _ when command.Equals(Config.Commands.StoreValue.ToLower()) && target != null && value != null:
                            activity.Command = Config.Commands.StoreValue.ToLower();
                            activity.Target = target;
                            activity.TargetSelector = targetSelector;
                            activity.Value = value;
                            break;
                        // This case is the reverse of TypeWithEncrypt: the target is encrypted and
                        // the value is stored as given.
                        case string _ when command.Equals(Config.Commands.StoreTotpMFAToken.ToLower()) && target != null && value != null:
                            activity.Command = Config.Commands.StoreTotpMFAToken.ToLower();
                            // Target is encrypted before Value is assigned. If Encrypt throws, the
                            // returned Activity has only Command set.
                            activity.Target = Config.Crypt.Encrypt(target);
                            activity.Value = value;
                            break;
                        // Echo stores its text in Target. A value argument is not read.
                        case string _ when command.Equals(Config.Commands.Echo.ToLower()) && target != null:
                            activity.Command = Config.Commands.Echo.ToLower();
                            activity.Target = target;
                            break;
                        // This branch is reached both by unknown names and by known names whose
                        // argument guard failed. Either way, the blank Activity is returned after
                        // logging.
                        default:
                            Log.Error(commands + " - command not supported.");
                            break;
                    }
                }
                else
                {
                    Log.Error("Invalid Command!");
                }
            }
            catch (Exception e)
            {
                // Any exception from a Config lookup or from encryption is logged and not
                // rethrown. The Activity is returned in whatever partial state it reached.
                Log.Error("Activity Store Format Error: " + e.Message);
                Log.Debug(e);
            }
            // The method never returns null. Callers see failure only as an Activity whose fields
            // are unset.
            return activity;
        }


        /// <summary>
        /// Format the store of the activity
        /// </summary>
        internal static Activity CreateActivity(string commands, EventContext targetHandler, string value)
        {
            // This placeholder is replaced by the Activity returned from the matching case. It
            // stays blank only when the command is empty, unsupported, or an exception is thrown
            // before the assignment.
            Activity activity = new Activity();
            try
            {
                if (!string.IsNullOrEmpty(commands))
                {
                    // The lowercase copy is used only to choose a case. The original commands
                    // string is passed on, and the string-based overload lowercases it again.
                    string command = commands.ToLower();
                    // This switch has no argument guards. Each case only decides which context
                    // field or recorded value becomes the target. Null checks, selectors and
                    // encryption are left to the string-based overload.
                    switch (command)
                    {
                        case string _ when command.Equals(Config.Commands.Open.ToLower()):
                            // The recorded value becomes the target. A two-argument call can only
                            // bind to the string-based overload, because this overload needs three
                            // arguments. So value arrives there as null.
                            activity = CreateActivity(commands, value);
                            break;
                        case string _ when command.Equals(Config.Commands.AssertTitle.ToLower()):
                            activity = CreateActivity(commands, value);
                            break;
                        case string _ when command.Equals(Config.Commands.AssertTitleNotPresent.ToLower()):
                            activity = CreateActivity(commands, value);
                            break;
                        case string _ when command.Equals(Config.Commands.AssertText.ToLower()):
                            // The element name from the context becomes the target and the
                            // recorded value is passed through as the expected text.
                            activity = CreateActivity(commands, targetHandler.Name, value);
                            break;
                        case string _ when command.Equals(Config.Commands.AssertTextNotPresent.ToLower()):
                            activity = CreateActivity(commands, targetHandler.Name, value);
                            break;
                        case string _ when command.Equals(Config.Commands.AssertURLTextAvailable.ToLower()):
                            // The context's Name and the value are both passed, but the
                            // string-based overload keeps only the target for URL text checks, so
                            // the value is not stored.
                            activity = CreateActivity(commands, targetHandler.Name, value);
                            break;
                        case string _ when command.Equals(Config.Commands.AssertURLTextNotAvailable.ToLower()):
                            activity = CreateActivity(commands, targetHandler.Name, value);
                            break;
                        case string _ when command.Equals(Config.Commands.AssertVariableValueExist.ToLower()):
                            activity = CreateActivity(commands, targetHandler.Name, value);
                            break;
                        case string _ when command.Equals(Config.Commands.AssertVariableValueNotExist.ToLower()):
                            activity = CreateActivity(commands, targetHandler.Name, value);
                            break;
                        case string _ when command.Equals(Config.Commands.EnumDesktopWindows.ToLower()):
                            // No context field is read here, so this case works even when
                            // targetHandler is null.
                            activity = CreateActivity(commands);
                            break;
                        case string _ when command.Equals(Config.Commands.AssertFileAvailable.ToLower()):
                            // The file assertions take their path from the context's Name and pass
                            // no value.
                            activity = CreateActivity(commands, targetHandler.Name);
                            break;
                        case string _ when command.Equals(Config.Commands.AssertFileNotAvailable.ToLower()):
                            activity = CreateActivity(commands, targetHandler.Name);
                            break;
                        case string _ when command.Equals(Config.Commands.AssertProcessRunningByName.ToLower()):
                            // The process commands take the name from the recorded value, not from
                            // the context. A null value makes the string-based overload's guard
                            // fail and reach its default.
                            activity = CreateActivity(commands, value);
                            break;
                        case string _ when command.Equals(Config.Commands.AssertProcessNotRunningByName.ToLower()):
                            activity = CreateActivity(commands, value);
                            break;
                        case string _ when command.Equals(Config.Commands.StopProcessByName.ToLower()):
                            activity = CreateActivity(commands, value);
                            break;
                        case string _ when command.Equals(Config.Commands.AssertDesktopWindowExistByTitle.ToLower()):
                            // Desktop window titles also come from the recorded value, which
                            // becomes the target.
                            activity = CreateActivity(commands, value);
                            break;
                        case string _ when command.Equals(Config.Commands.AssertDesktopWindowNotExistByTitle.ToLower()):
                            activity = CreateActivity(commands, value);
                            break;
                        case string _ when command.Equals(Config.Commands.CloseDesktopWindowByTitle.ToLower()):
                            activity = CreateActivity(commands, value);
                            break;
                        case string _ when command.Equals(Config.Commands.CreateFile.ToLower()):
                            // The file-writing commands pass the context Name as the path and the
                            // value as optional content. An empty value is dropped downstream.
                            activity = CreateActivity(commands, targetHandler.Name, value);
                            break;
                        case string _ when command.Equals(Config.Commands.CreateOrOverwriteFile.ToLower()):
                            activity = CreateActivity(commands, targetHandler.Name, value);
                            break;
                        case string _ when command.Equals(Config.Commands.OpenFile.ToLower()):
                            activity = CreateActivity(commands, targetHandler.Name, value);
                            break;
                        case string _ when command.Equals(Config.Commands.DeleteFile.ToLower()):
                            activity = CreateActivity(commands, targetHandler.Name);
                            break;
                        case string _ when command.Equals(Config.Commands.Click.ToLower()):
                            // Every case that reads targetHandler throws a NullReferenceException
                            // when the context is null. The catch below logs it and returns the
                            // blank Activity.
                            activity = CreateActivity(commands, targetHandler.Name);
                            break;
                        case string _ when command.Equals(Config.Commands.ImplicitClick.ToLower()):
                            activity = CreateActivity(commands, targetHandler.Name);
                            break;
                        case string _ when command.Equals(Config.Commands.Submit.ToLower()):
                            activity = CreateActivity(commands, targetHandler.Name);
                            break;
                        case string _ when command.Equals(Config.Commands.Type.ToLower()):
                            activity = CreateActivity(commands, targetHandler.Name, value);
                            break;
                        case string _ when command.Equals(Config.Commands.ImplicitType.ToLower()):
                            activity = CreateActivity(commands, targetHandler.Name, value);
                            break;
                        case string _ when command.Equals(Config.Commands.TypeWithEncrypt.ToLower()):
                            // The value is passed here in plain form. Encryption happens only
                            // inside the string-based overload.
                            activity = CreateActivity(commands, targetHandler.Name, value);
                            break;
                        case string _ when command.Equals(Config.Commands.Select.ToLower()):
                            activity = CreateActivity(commands, targetHandler.Name, value);
                            break;
                        case string _ when command.Equals(Config.Commands.Sendkeys.ToLower()):
                            // If the context Name is null or empty, the string-based overload
                            // stores an empty Target and no selector, so the result is a key press
                            // with no element.
                            activity = CreateActivity(commands, targetHandler.Name, value);
                            break;
                        case string _ when command.Equals(Config.Commands.SelectWindow.ToLower()):
                            // Window commands take their identifier from the context's Parameter,
                            // not its Name.
                            activity = CreateActivity(commands, targetHandler.Parameter);
                            break;
                        case string _ when command.Equals(Config.Commands.CloseWindow.ToLower()):
                            activity = CreateActivity(commands, targetHandler.Parameter);
                            break;
                        case string _ when command.Equals(Config.Commands.SelectFrame.ToLower()):
                            // SelectFrame takes the frame from the context's own Target field.
                            activity = CreateActivity(commands, targetHandler.Target);
                            break;
                        case string _ when command.Equals(Config.Commands.ExitFrame.ToLower()):
                            // ExitFrame reads nothing from the context. The string-based overload
                            // sets its Target to "".
                            activity = CreateActivity(commands);
                            break;
                        case string _ when command.Equals(Config.Commands.Scroll.ToLower()):
                            // Scroll is the only command that takes its target from the context's
                            // Data field.
                            activity = CreateActivity(commands, targetHandler.Data);
                            break;
                        case string _ when command.Equals(Config.Commands.Pause.ToLower()):
                            // Pause takes its duration from the recorded value, which becomes the
                            // target.
                            activity = CreateActivity(commands, value);
                            break;
                        case string _ when command.Equals(Config.Commands.DoubleClick.ToLower()):
                            activity = CreateActivity(commands, targetHandler.Name);
                            break;
                        case string _ when command.Equals(Config.Commands.ClearAndType.ToLower()):
                            activity = CreateActivity(commands, targetHandler.Name, value);
                            break;
                        case string _ when command.Equals(Config.Commands.ClickAt.ToLower()):
                            activity = CreateActivity(commands, targetHandler.Name);
                            break;
                        case string _ when command.Equals(Config.Commands.MouseOver.ToLower()):
                            activity = CreateActivity(commands, targetHandler.Name);
                            break;
                        case string _ when command.Equals(Config.Commands.WaitForElementPresent.ToLower()):
                            // The wait commands pass the element name and the recorded value,
                            // which is kept as the timeout.
                            activity = CreateActivity(commands, targetHandler.Name, value);
                            break;
                        case string _ when command.Equals(Config.Commands.WaitForElementNotPresent.ToLower()):
                            activity = CreateActivity(commands, targetHandler.Name, value);
                            break;
                        case string _ when command.Equals(Config.Commands.WaitForElementVisible.ToLower()):
                            activity = CreateActivity(commands, targetHandler.Name, value);
                            break;
                        case string _ when command.Equals(Config.Commands.WaitForElementInvisible.ToLower()):
                            activity = CreateActivity(commands, targetHandler.Name, value);
                            break;
                        case string _ when command.Equals(Config.Commands.WaitForElementEnable.ToLower()):
                            activity = CreateActivity(commands, targetHandler.Name, value);
                            break;
                        case string _ when command.Equals(Config.Commands.WaitForElementDisable.ToLower()):
                            activity = CreateActivity(commands, targetHandler.Name, value);
                            break;
                        case string _ when command.Equals(Config.Commands.GoBack.ToLower()):
                            // Navigation commands read nothing from the context or the value.
                            activity = CreateActivity(commands);
                            break;
                        case string _ when command.Equals(Config.Commands.GoForward.ToLower()):
                            activity = CreateActivity(commands);
                            break;
                        case string _ when command.Equals(Config.Commands.GoToUrl.ToLower()):
                            // GoToUrl takes its address from the recorded value, the same way Open
                            // does.
                            activity = CreateActivity(commands, value);
                            break;
                        case string _ when command.Equals(Config.Commands.RefreshPage.ToLower()):
                            activity = CreateActivity(commands);
                            break;
                        case string _ when command.Equals(Config.Commands.StoreText.ToLower()):
                            activity = CreateActivity(commands, targetHandler.Name, value);
                            break;
                        case string _ when command.Equals(Config.Commands.StoreValue.ToLower()):
                            activity = CreateActivity(commands, targetHandler.Name, value);
                            break;
                        case string _ when command.Equals(Config.Commands.StoreTotpMFAToken.ToLower()):
                            // The context Name is passed as the target, which the string-based
                            // overload encrypts. The value becomes the variable name.
                            activity = CreateActivity(commands, targetHandler.Name, value);
                            break;
                        case string _ when command.Equals(Config.Commands.Echo.ToLower()):
                            // Echo's text comes from the recorded value, which becomes the target.
                            activity = CreateActivity(commands, value);
                            break;
                        // Unknown names are logged here and never reach the string-based overload.
                        // So an unsupported command is logged once, not twice.
                        default:
                            Log.Error(commands + " - command not supported.");
                            break;
                    }
                }
                else
                {
                    Log.Error("Invalid Command!");
                }
            }
            catch (Exception e)
            {
                // A null targetHandler, or an exception raised inside the string-based overload
                // before it returns, ends here. The placeholder Activity is returned.
                Log.Error("Activity Store Format Error: " + e.Message);
                Log.Debug(e);
            }
            return activity;
        }

        /// <summary>
        /// Display the transaction
        /// </summary>
        internal static string FormatTransaction(int transactionCount, string transactionName)
        {
            try
            {
                // For example, count 3 and name "Login" give "Transaction 3: Login". Following C#
                // concatenation rules, a null name gives "Transaction 3: ".
                return "Transaction " + transactionCount + ": " + transactionName;
            }
            catch (Exception e)
            {
                // This handler only logs. Control then falls through to the empty-string return
                // below.
                Log.Error("Transaction Display Format Error: " + e.Message);
                Log.Debug(e);
            }
            // This line is reached only after an exception, so an empty string always means the
            // formatting failed.
            return string.Empty;
        }

        /// <summary>
        /// Format the storage format to display format
        /// </summary>
        internal static string DescribeActivity(string commands, string target = null, string value = null)
        {
            // An empty string is returned for an empty command, an unsupported command, a guard
            // that fails, or an exception. Callers cannot tell these cases apart from the result.
            string display = string.Empty;
            try
            {
                // A null or empty command logs "Invalid Command!" and returns the empty display
                // string.
                if (!string.IsNullOrEmpty(commands))
                {
                    string command = commands.ToLower();
                    // Most guards here use IsNullOrEmpty, which is stricter than the null-only
                    // checks in CreateActivity. So an activity stored with an empty target or
                    // value can still produce no description, and this is logged as "not
                    // supported".
                    switch (command)
                    {
                        case string _ when command.Equals(Config.Commands.Open.ToLower()) && !string.IsNullOrEmpty(target):
                            display = "Open URL '" + target + "'";
                            break;
                        case string _ when command.Equals(Config.Commands.AssertTitle.ToLower()) && !string.IsNullOrEmpty(target):
                            display = "Assert page title '" + target + "' is present";
                            break;
                        case string _ when command.Equals(Config.Commands.AssertTitleNotPresent.ToLower()) && !string.IsNullOrEmpty(target):
                            display = "Assert page title '" + target + "' is not present";
                            break;
                        // Only the target is checked here, unlike AssertTextNotPresent. A null
                        // value is concatenated as an empty string.
                        case string _ when command.Equals(Config.Commands.AssertText.ToLower()) && !string.IsNullOrEmpty(target):
                            // For example, target "//h1" and value "Welcome" give: Assert page
                            // text 'Welcome' is present in //h1.
                            display = "Assert page text '" + value + "' is present in " + target;
                            break;
                        case string _ when command.Equals(Config.Commands.AssertTextNotPresent.ToLower()) && !string.IsNullOrEmpty(target) && !string.IsNullOrEmpty(value):
                            display = "Assert page text '" + value + "' is not present in " + target;
                            break;
                        case string _ when command.Equals(Config.Commands.AssertURLTextAvailable.ToLower()) && !string.IsNullOrEmpty(target):
                            display = "Assert text '" + target + "' available in current URL";
                            break;
                        case string _ when command.Equals(Config.Commands.AssertURLTextNotAvailable.ToLower()) && !string.IsNullOrEmpty(target):
                            display = "Assert text '" + target + "' not available in current URL";
                            break;
                        case string _ when command.Equals(Config.Commands.AssertVariableValueExist.ToLower()) && !string.IsNullOrEmpty(target) && !string.IsNullOrEmpty(value):
                            display = "Assert value '" + value + "' exist in '" + target + "' variable";
                            break;
                        case string _ when command.Equals(Config.Commands.AssertVariableValueNotExist.ToLower()) && !string.IsNullOrEmpty(target) && !string.IsNullOrEmpty(value):
                            display = "Assert value '" + value + "' not exist in '" + target + "' variable";
                            break;
                        // This line is fixed text and does not depend on the target or value.
                        case string _ when command.Equals(Config.Commands.EnumDesktopWindows.ToLower()):
                            display = "Enumerate desktop windows and print its details in log";
                            break;
                        case string _ when command.Equals(Config.Commands.AssertFileAvailable.ToLower()) && !string.IsNullOrEmpty(target):
                            display = "Assert file '" + target + "' is available";
                            break;
                        case string _ when command.Equals(Config.Commands.AssertFileNotAvailable.ToLower()) && !string.IsNullOrEmpty(target):
                            display = "Assert file '" + target + "' is not available";
                            break;
                        case string _ when command.Equals(Config.Commands.AssertProcessRunningByName.ToLower()) && !string.IsNullOrEmpty(target):
                            display = "Assert process '" + target + "' is running";
                            break;
                        case string _ when command.Equals(Config.Commands.AssertProcessNotRunningByName.ToLower()) && !string.IsNullOrEmpty(target):
                            display = "Assert process '" + target + "' is not running";
                            break;
                        case string _ when command.Equals(Config.Commands.StopProcessByName.ToLower()) && !string.IsNullOrEmpty(target):
                            display = "Stop process '" + target + "'";
                            break;
                        case string _ when command.Equals(Config.Commands.AssertDesktopWindowExistByTitle.ToLower()) && !string.IsNullOrEmpty(target):
                            display = "Assert desktop window title '" + target + "' is exist";
                            break;
                        case string _ when command.Equals(Config.Commands.AssertDesktopWindowNotExistByTitle.ToLower()) && !string.IsNullOrEmpty(target):
                            display = "Assert desktop window title '" + target + "' is not exist";
                            break;
                        case string _ when command.Equals(Config.Commands.CloseDesktopWindowByTitle.ToLower()) && !string.IsNullOrEmpty(target):
                            display = "Close desktop window by title '" + target + "'";
                            break;
                        case string _ when command.Equals(Config.Commands.CreateFile.ToLower()) && !string.IsNullOrEmpty(target):
                            // The content is mentioned only when a value is present, which matches
                            // CreateActivity leaving an empty value unset.
                            if (!string.IsNullOrEmpty(value))
                            {
                                // For example, target "out.txt" and value "abc" give: Create file
                                // 'out.txt' and write 'abc'.
                                display = "Create file '" + target + "' and write '" + value + "'";
                            }
                            else
                            {
                                display = "Create file '" + target + "'";
                            }
                            break;
                        case string _ when command.Equals(Config.Commands.CreateOrOverwriteFile.ToLower()) && !string.IsNullOrEmpty(target):
                            if (!string.IsNullOrEmpty(value))
                            {
                                display = "Create or overwrite file '" + target + "' and write '" + value + "'";
                            }
                            else
                            {
                                display = "Create or overwrite file '" + target + "'";
                            }
                            break;
                        case string _ when command.Equals(Config.Commands.OpenFile.ToLower()) && !string.IsNullOrEmpty(target):
                            if (!string.IsNullOrEmpty(value))
                            {
                                // Here the value is described as the thing the file is opened
                                // with, not as content written to the file.
                                display = "Open file '" + target + "' with '" + value + "'";
                            }
                            else
                            {
                                display = "Open file '" + target + "'";
                            }
                            break;
                        case string _ when command.Equals(Config.Commands.DeleteFile.ToLower()) && !string.IsNullOrEmpty(target):
                            display = "Delete file '" + target + "'";
                            break;
                        case string _ when command.Equals(Config.Commands.Click.ToLower()) && !string.IsNullOrEmpty(target):
                            // Element targets are added without quotes, while URLs, titles, file
                            // names and process names are shown in single quotes.
                            display = "Click on " + target;
                            break;
                        case string _ when command.Equals(Config.Commands.ImplicitClick.ToLower()) && !string.IsNullOrEmpty(target):
                            display = "Implicitly click on " + target;
                            break;
                        case string _ when command.Equals(Config.Commands.Submit.ToLower()) && !string.IsNullOrEmpty(target):
                            display = "Submit on " + target;
                            break;
                        case string _ when command.Equals(Config.Commands.Type.ToLower()) && !string.IsNullOrEmpty(target) && !string.IsNullOrEmpty(value):
                            display = "Type text '" + value + "' in " + target;
                            break;
                        case string _ when command.Equals(Config.Commands.ImplicitType.ToLower()) && !string.IsNullOrEmpty(target) && !string.IsNullOrEmpty(value):
                            display = "Implicitly type text '" + value + "' in " + target;
                            break;
                        case string _ when command.Equals(Config.Commands.TypeWithEncrypt.ToLower()) && !string.IsNullOrEmpty(target) && !string.IsNullOrEmpty(value):
                            // The value is shown as given. If the caller passes a stored
                            // TypeWithEncrypt activity, this is the encrypted text that
                            // CreateActivity saved.
                            display = "Type encrypted text '" + value + "' in " + target;
                            break;
                        case string _ when command.Equals(Config.Commands.Select.ToLower()) && !string.IsNullOrEmpty(target) && !string.IsNullOrEmpty(value):
                            display = "Select value '" + value + "' in " + target;
                            break;
                        case string _ when command.Equals(Config.Commands.Sendkeys.ToLower()) && !string.IsNullOrEmpty(value):
                            // Sendkeys needs only a value. The "on" part is added only when a
                            // target is present, which matches the empty Target CreateActivity
                            // stores for a key press with no element.
                            if (!string.IsNullOrEmpty(target))
                            {
                                // For example, value "Enter" and target "//input" give: Press
                                // 'Enter' key on //input.
                                display = "Press '" + value + "' key on " + target;
                            }
                            else
                            {
                                display = "Press '" + value + "' key";
                            }
                            break;
                        case string _ when command.Equals(Config.Commands.SelectWindow.ToLower()) && !string.IsNullOrEmpty(target):
                            display = "Select window is '" + target + "'";
                            break;
                        case string _ when command.Equals(Config.Commands.CloseWindow.ToLower()) && !string.IsNullOrEmpty(target):
                            display = "Close window is '" + target + "'";
                            break;
                        case string _ when command.Equals(Config.Commands.SelectFrame.ToLower()) && !string.IsNullOrEmpty(target):
                            display = "Select frame is '" + target + "'";
                            break;
                        case string _ when command.Equals(Config.Commands.ExitFrame.ToLower()):
                            display = "Exit frame";
                            break;
                        case string _ when command.Equals(Config.Commands.Scroll.ToLower()) && !string.IsNullOrEmpty(target):
                            // Scroll is the only description that puts its target in square
                            // brackets.
                            display = "Scroll into [" + target + "]";
                            break;
                        case string _ when command.Equals(Config.Commands.Pause.ToLower()) && !string.IsNullOrEmpty(target):
                            // The target is shown as the number of seconds without any parsing.
                            // For example, "5" gives: Wait for '5' seconds.
                            display = "Wait for '" + target + "' seconds";
                            break;
                        case string _ when command.Equals(Config.Commands.DoubleClick.ToLower()) && !string.IsNullOrEmpty(target):
                            display = "Double click on " + target;
                            break;
                        case string _ when command.Equals(Config.Commands.ClearAndType.ToLower()) && !string.IsNullOrEmpty(target) && !string.IsNullOrEmpty(value):
                            display = "Clear and type text '" + value + "' in " + target;
                            break;
                        case string _ when command.Equals(Config.Commands.ClickAt.ToLower()) && !string.IsNullOrEmpty(target):
                            display = "Click at " + target;
                            break;
                        case string _ when command.Equals(Config.Commands.MouseOver.ToLower()) && !string.IsNullOrEmpty(target):
                            display = "Mouse over at " + target;
                            break;
                        case string _ when command.Equals(Config.Commands.WaitForElementPresent.ToLower()) && !string.IsNullOrEmpty(target) && !string.IsNullOrEmpty(value):
                            // The value is shown as the timeout. For example, target "//div" and
                            // value "10" give: Wait for '//div' is present, else timeout in 10
                            // Sec(s).
                            display = "Wait for '" + target + "' is present, else timeout in " + value + " Sec(s)";
                            break;
                        case string _ when command.Equals(Config.Commands.WaitForElementNotPresent.ToLower()) && !string.IsNullOrEmpty(target) && !string.IsNullOrEmpty(value):
                            display = "Wait for '" + target + "' is not present, else timeout in " + value + " Sec(s)";
                            break;
                        case string _ when command.Equals(Config.Commands.WaitForElementVisible.ToLower()) && !string.IsNullOrEmpty(target) && !string.IsNullOrEmpty(value):
                            display = "Wait for '" + target + "' is visible, else timeout in " + value + " Sec(s)";
                            break;
                        case string _ when command.Equals(Config.Commands.WaitForElementInvisible.ToLower()) && !string.IsNullOrEmpty(target) && !string.IsNullOrEmpty(value):
                            display = "Wait for '" + target + "' is invisible, else timeout in " + value + " Sec(s)";
                            break;
                        case string _ when command.Equals(Config.Commands.WaitForElementEnable.ToLower()) && !string.IsNullOrEmpty(target) && !string.IsNullOrEmpty(value):
                            display = "Wait for '" + target + "' is enable, else timeout in " + value + " Sec(s)";
                            break;
                        case string _ when command.Equals(Config.Commands.WaitForElementDisable.ToLower()) && !string.IsNullOrEmpty(target) && !string.IsNullOrEmpty(value):
                            display = "Wait for '" + target + "' is disable, else timeout in " + value + " Sec(s)";
                            break;
                        case string _ when command.Equals(Config.Commands.GoBack.ToLower()):
                            display = "Go to previous page";
                            break;
                        case string _ when command.Equals(Config.Commands.GoForward.ToLower()):
                            display = "Go to next page";
                            break;
                        // This guard checks only for null, so an empty target still produces: Go
                        // to URL ''.
                        case string _ when command.Equals(Config.Commands.GoToUrl.ToLower()) && target != null:
                            display = "Go to URL '" + target + "'";
                            break;
                        case string _ when command.Equals(Config.Commands.RefreshPage.ToLower()):
                            display = "Refresh the current page";
                            break;
                        case string _ when command.Equals(Config.Commands.StoreText.ToLower()) && !string.IsNullOrEmpty(target) && !string.IsNullOrEmpty(value):
                            // The value is wrapped in @{ }. For example, value "title" gives:
                            // Store the text of //h1 in variable @{title}.
                            display = "Store the text of " + target + " in variable @{" + value + "}";
                            break;
                        case string _ when command.Equals(Config.Commands.StoreValue.ToLower()) && !string.IsNullOrEmpty(target) && !string.IsNullOrEmpty(value):
                            display = "Store the value of " + target + " in variable @{" + value + "}";
                            break;
                        case string _ when command.Equals(Config.Commands.StoreTotpMFAToken.ToLower()) && !string.IsNullOrEmpty(target) && !string.IsNullOrEmpty(value):
                            // The target is shown as passed. When it comes from a stored activity,
                            // it is the encrypted secret that CreateActivity saved.
                            display = "Store the TOTP token for the secret key '" + target + "' in variable @{" + value + "}";
                            break;
                        case string _ when command.Equals(Config.Commands.Echo.ToLower()) && !string.IsNullOrEmpty(target):
                            display = "Echo '" + target + "'";
                            break;
                        // Unknown commands and known commands with missing arguments both end here
                        // and leave the display string empty.
                        default:
                            Log.Error(commands + " - command not supported.");
                            break;
                    }
                }
                else
                {
                    Log.Error("Invalid Command!");
                }
            }
            catch (Exception e)
            {
                // Exceptions are logged and not rethrown. The empty display string is returned.
                Log.Error("Activity Display Format Error: " + e.Message);
                Log.Debug(e);
            }
            // This one exit returns the built sentence, or an empty string when nothing matched.
            return display;
        }
    }
}
