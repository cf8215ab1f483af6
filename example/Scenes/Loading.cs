// Scene "Loading" (also loaded as "loading"): the splash and loader on "Main Camera", and "MainCanvas" with the
// loading bar, the login buttons and the account panels.
using UnityEngine;
using UnityEngine.UI;
using static Example.SceneKit;

namespace Example
{
    public static partial class Scenes
    {
        /// <summary>
        /// Builds the whole scene in one pass with no return value. Panels created with false as
        /// the last argument to Obj start inactive: the login buttons, VisitorDialog, UserLogin,
        /// RegisterAccount and both FindPassword panels.
        /// </summary>
        static void Loading()
        {
            // The canvas is created first because every panel below is parented to it, and
            // LanguageController later stores it.
            var canvas = UiRoot("MainCanvas");
            var loading = Obj(canvas, "GameLoading");
            Label(loading, "hint_text");
            Add<Slider>(loading, "Slider");
            // The three login choices sit inside GameLoading and begin inactive, while the hint
            // text and slider start visible.
            var layout = Obj(loading, "btn_layout", false);
            Btn(layout, "btn_login"); Btn(layout, "btn_register"); Btn(layout, "btn_visitor");

            // VisitorDialog gets no component of its own. Its Confirm and Cancle buttons get no
            // target here, and the dialog object is handed to the ResLoader at the end.
            var visitor = Obj(canvas, "VisitorDialog", false);
            var protocol = Obj(visitor, "UserProtocol");
            var agree = Btn(protocol, "AgreeBtn");
            // "Agree" is a child of the agree button, so in Unity it is hidden whenever the
            // button's object is inactive.
            Obj(agree.gameObject, "Agree");
            Btn(protocol, "UserProtocal"); Btn(visitor, "Confirm"); Btn(visitor, "Cancle");

            var login = Obj(canvas, "UserLogin", false);
            var lm = login.AddComponent<LoginManager>();
            Field(login, "Email", lm, "InputEmail"); Field(login, "Password", lm, "InputPasswrod");
            Btn(login, "Login", lm, "Login"); Btn(login, "Cancle", lm, "Cancle"); Btn(login, "ForgetPassword", lm, "ForgetPassword");

            var register = Obj(canvas, "RegisterAccount", false);
            var ur = register.AddComponent<UserRegister>();
            Field(register, "Email", ur, "GetInpupEmail"); Field(register, "Password", ur, "GetInpupPassword"); Field(register, "Password2", ur, "GetInpupPassword2");
            // The register panel's agree button object, its "Agree" child and the Submit button
            // are stored on the UserRegister, so its code holds them in fields.
            ur.protocalBtn = Btn(register, "AgreeBtn", ur, "AgreeBtn").gameObject;
            ur.doneImg = Obj(ur.protocalBtn, "Agree");
            Btn(register, "Protocal", ur, "Protocal");
            ur.confirmBtn = Btn(register, "Submit", ur, "SubmitRegister");
            Btn(register, "Cancle", ur, "Cancle");

            var find = Obj(canvas, "FindPassword", false);
            var se = find.AddComponent<SendEmail>();
            Field(find, "Email", se, "InputEmail"); Btn(find, "Submit", se, "SubmitEmail"); Btn(find, "Cancle", se, "Cancle");

            var find2 = Obj(canvas, "FindPassword2", false);
            var cp = find2.AddComponent<ChangePasswrod>();
            Field(find2, "Code", cp, "GetInpupCode"); Field(find2, "Password", cp, "GetInpupPassword"); Field(find2, "Password2", cp, "GetInpupPassword2");
            Btn(find2, "Submit", cp, "ChangePassword"); Btn(find2, "Cancle", cp, "Cancle");

            var language = Obj(canvas, "Language");
            var lc = language.AddComponent<LanguageController>();
            // LanguageController is given the whole canvas, not just its own "Language" panel.
            lc.canvas_home = canvas;
            Btn(language, "Chinese", lc, "OnChineseClick"); Btn(language, "English", lc, "OnEnglishClick");
            // The Hint label gets a TextLocalization whose textName is "NameLength".
            Label(language, "Hint").gameObject.AddComponent<TextLocalization>().textName = "NameLength";

            // The camera is created after the canvas, so the ResLoader below can be handed the
            // already built VisitorDialog.
            var cam = MainCamera();
            cam.AddComponent<PlayMoive>();
            var loader = cam.AddComponent<ResLoader>();
            // Disabled, the ResLoader's Start and Update do not run until something enables it.
            loader.enabled = false;
            loader.visitorDialog = visitor;
            // DrawTest is present but disabled, as in the ready scene.
            cam.AddComponent<DrawTest>().enabled = false;
        }
    }
}
