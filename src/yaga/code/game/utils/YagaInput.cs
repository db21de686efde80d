/*
 * Answers input questions on top of Rewired: whether any button is pressed or held, with the Apple
 * remote excluded or singled out by its hardware type GUID, and which controller family prompts
 * should show for a player. Every check reads Rewired's controller state directly, and the class
 * holds only the GUID fields, which are compared against each controller's hardwareTypeGuid. The
 * four button checks return false while Rewired is not ready.
 */
using Rewired;
using yaga.code.game.behaviours;
using yaga.code.game.scriptableobjects.datatypes;
using System;

namespace yaga.code.game.utils
{
    static class YagaInput
    {
        static Guid XboxOneGuid = new Guid("19002688-7406-4f4a-8340-8d25335406c8");
        static Guid Xbox360Guid = new Guid("d74a350e-fe8b-4e9e-bbcd-efff16d34115");

		static Guid Dualshock4Guid = new Guid("cd9718bf-a87a-44bc-8716-60a0def28a9f");
        static Guid Dualshock3Guid = new Guid("71dfe6c8-9e81-428f-a58e-c7e664b7fbed");
        static Guid Dualshock2Guid = new Guid("c3ad3cad-c7cf-4ca8-8c2e-e3df8d9960bb");

		static Guid SwitchProGuid = new Guid("7bf3154b-9db8-4d52-950f-cd0eed8a5819");
		static Guid AppleRemoteGuid = new Guid("bc043dba-df07-4135-929c-5b4398d29579");

		/// <summary>
		/// GetAnyButton counts held buttons, not only new presses as the Down checks below do. The
		/// Apple remote's buttons are skipped, but keyboard and mouse count.
		/// </summary>
		public static bool HasInputForCreditsScroll()
        {
            bool hasInput = false;

            if (ReInput.isReady)
            {
                var controllerHelper = ReInput.controllers;
                foreach (var controller in controllerHelper.Controllers)
                {
                    // Ignore Siri Remote buttons other than touchpad in credits
                    if (controller.hardwareTypeGuid == AppleRemoteGuid)
                    {
                        continue;
                    }

                    if (controller.GetAnyButton())
                    {
                        hasInput = true;
                    }
                }

                if (ReInput.controllers.Keyboard.GetAnyButton())
                {
                    hasInput = true;
                }

                if (ReInput.controllers.Mouse.GetAnyButton())
                {
                    hasInput = true;
                }
            }
            return hasInput;
        }

        /// <summary>
        /// Only this check narrows joysticks through ControllerType.Joystick, and it does not skip
        /// the Apple remote by GUID.
        /// </summary>
        public static bool HasInputThisFrame()
        {
            bool hasInput = ReInput.isReady &&
                (ReInput.controllers.GetAnyButtonDown(ControllerType.Joystick) ||
                ReInput.controllers.Keyboard.GetAnyButtonDown() ||
                ReInput.controllers.Mouse.GetAnyButtonDown());

            return hasInput;
        }

        /// <summary>
        /// Counts only buttons pressed this frame, on every controller Rewired lists except the
        /// Apple remote; there is no separate keyboard or mouse check here.
        /// </summary>
        public static bool HasInputExcludingSiriRemote()
        {
            bool hasInput = false;

            if (ReInput.isReady)
            {
                var controllerHelper = ReInput.controllers;
                foreach (var controller in controllerHelper.Controllers)
                {
                    // Ignore Siri Remote buttons
                    if (controller.hardwareTypeGuid == AppleRemoteGuid)
                    {
                        continue;
                    }

                    if (controller.GetAnyButtonDown())
                    {
                        hasInput = true;
                    }
                }
            }
            return hasInput;
        }

        /// <summary>
        /// Mirror of the check above: only controllers with the Apple remote GUID are tested.
        /// </summary>
        public static bool HasInputFromSiriRemote()
        {
            bool hasInput = false;

            if (ReInput.isReady)
            {
                var controllerHelper = ReInput.controllers;
                foreach (var controller in controllerHelper.Controllers)
                {
                    // Ignore All buttons except Siri Remote
                    if (controller.hardwareTypeGuid != AppleRemoteGuid)
                    {
                        continue;
                    }

                    if (controller.GetAnyButtonDown())
                    {
                        hasInput = true;
                    }
                }
            }
            return hasInput;
        }

        /// <summary>
        /// Returns false when Rewired reports no last active controller.
        /// </summary>
        public static bool LastControllerIsSiriRemote()
        {
            var lastActiveController = ReInput.controllers.GetLastActiveController();
            if (lastActiveController != null && lastActiveController.hardwareTypeGuid == AppleRemoteGuid)
            {
                return true;
            }

            return false;
        }

		/// <summary>
		/// True only for exactly one joystick that is the remote. Zero joysticks, or a remote plus
		/// a gamepad, give false.
		/// </summary>
		public static bool OnlyControllerIsSiriRemote()
		{
			var joysticks = ReInput.controllers.GetJoysticks();
			if (joysticks.Length == 1 && joysticks[0].hardwareTypeGuid == AppleRemoteGuid)
			{
				return true;
			}

			return false;
		}

		/// <summary>
		/// Earlier returns take priority. Without a last active controller, the answer comes from
		/// the platform alone. Otherwise keyboard or mouse names win first, then the PS4, Switch
		/// and Xbox One platforms force their own family whatever the device.
		/// </summary>
		public static SupportedController GetCurrentYagaController(PlayerController playerController)
        {

            Controller activeController = playerController.GetLastActiveController();

            if (activeController == null)
            {
                if (UnityEngine.Application.platform == UnityEngine.RuntimePlatform.XboxOne)
                {
                    return SupportedController.ControllerXBOX;
                }

                if (UnityEngine.Application.platform == UnityEngine.RuntimePlatform.PS4)
                {
                    return SupportedController.ControllerPS4;
                }

                if (UnityEngine.Application.platform == UnityEngine.RuntimePlatform.Switch)
                {
                    return SupportedController.ControllerSwitch;
                }
                if (UnityEngine.Application.platform == UnityEngine.RuntimePlatform.tvOS)
                {
                    return SupportedController.ControllerApple;
                }

                if (UnityEngine.Application.platform == UnityEngine.RuntimePlatform.IPhonePlayer)
                {
                    return SupportedController.ControllerTouch;
                }

                return SupportedController.Keyboard;
            }

            // Names are lowercased so the Contains checks below ignore case.
            string activeControllerName = activeController.name.ToLower();
            Guid activeControllerHardwareGuid = activeController.hardwareTypeGuid;

            if (activeControllerName.Contains("keyboard") || activeControllerName.Contains("mouse"))
            {
                return SupportedController.Keyboard;
            }


            // Console platforms return their own family for any non-keyboard device, before any
            // GUID or name test.
            if (UnityEngine.Application.platform == UnityEngine.RuntimePlatform.PS4)
            {
                return SupportedController.ControllerPS4;
            }

            if (UnityEngine.Application.platform == UnityEngine.RuntimePlatform.Switch)
            {
                return SupportedController.ControllerSwitch;
            }

            if (UnityEngine.Application.platform == UnityEngine.RuntimePlatform.XboxOne)
            {
                return SupportedController.ControllerXBOX;
            }

			// From here the result starts as Xbox and is overwritten by each later match, so the
			// last test that matches wins. A name containing "touch" or an Apple platform sets the
			// base, then Sony, Xbox and finally Switch Pro tests replace it.
			SupportedController theController = SupportedController.ControllerXBOX; // Default controller if can't find any or tested.

            // Touch controller
            if (activeControllerName.Contains("touch") )
            {
                theController = SupportedController.ControllerTouch;
            }
			else if (UnityEngine.Application.platform == UnityEngine.RuntimePlatform.tvOS ||  // tvOS
					 UnityEngine.Application.platform == UnityEngine.RuntimePlatform.IPhonePlayer || // iOS
					 UnityEngine.Application.platform == UnityEngine.RuntimePlatform.OSXPlayer || // OSXPlayer
					 UnityEngine.Application.platform == UnityEngine.RuntimePlatform.OSXEditor) // OSXEditor
			{
				theController = SupportedController.ControllerApple;
			}

			if (activeControllerHardwareGuid.Equals(Dualshock4Guid) ||
				activeControllerHardwareGuid.Equals(Dualshock3Guid) ||
				activeControllerHardwareGuid.Equals(Dualshock2Guid) ||
				activeControllerName.Contains("sony") ||
				activeControllerName.Contains("dualshock")) 
            {
                theController = SupportedController.ControllerPS4;
            }

            if (activeControllerHardwareGuid.Equals(XboxOneGuid) ||
                activeControllerHardwareGuid.Equals(Xbox360Guid) ||
				activeControllerName.Contains("xbox") )
            {
                theController = SupportedController.ControllerXBOX;
            }


			// Any name containing "pro" lands here last, so it ends as Switch even if a Sony or
			// Xbox test matched first. A "sony dualshock" name on macOS goes Xbox, then Apple,
			// then PS4, and stays PS4.
			if (activeControllerHardwareGuid.Equals(SwitchProGuid) ||
				activeControllerName.Contains("pro") )
			{
				theController = SupportedController.ControllerSwitch;
			}

			return theController;
        }
    }
}
