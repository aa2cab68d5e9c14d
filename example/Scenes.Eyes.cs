/*
 * Sets up an opening scene: localized letter text, an eyelid overlay, a blink Animator, a two-page
 * document display, a letter button and an inspectable book, all tied together by an EventManager.
 * EyesAndLetter first calls the private builders, then makes the flags and events that depend on
 * what they built. The letter has a single Document, shared by the button and by the book's letter
 * paper. That Document's open and close events keep a SharedBool current for the reading event.
 * MovementInputs gives the same player move inputs to both the blink and the display.
 */
using System.Collections.Generic;
using Chinchillada.Foundation;
using Forgotten;
using Forgotten.EventSystem;
using Melvilia.Forgotten.Audio;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Localization;
using UnityEngine.Localization.Settings;
using UnityEngine.UI;

namespace Example
{
    public static partial class Scenes
    {
        /// <summary>
        /// Used by both letters, by DocumentOn's LocalizedString and by the shopping list, so every
        /// document here resolves from one string table.
        /// </summary>
        public const string DocumentsTable = "Documents";

        /// <summary>A letter of five pages, in the menu's first two languages.</summary>
        private static readonly (string code, string letter)[] Letters =
        {
            ("en", "Dear you,<page>the days are long here.<page>I planted the tulips.<page>Come by in spring.<page>Love, Grandma"),
            ("fr", "Cher toi,<page>les jours sont longs ici.<page>J'ai planté les tulipes.<page>Passe au printemps.<page>Je t'embrasse, Mamie"),
        };

        /// <summary>Phase 1's eyes and letter: the eyelids open at the start; the "Letter" button opens the letter as a
        /// book ("Next Page", "Previous Page", "First Page"; Interact closes it); its opening and closing set and clear a flag,
        /// so only the letter counts as read; once it has been read and no document shows, the player dozes off in a blink and
        /// wakes up at the bed.</summary>
        public static void EyesAndLetter()
        {
            // Each letter is stored under the same key "letter" for its own locale code, so one
            // LocalizedString shows English or French depending on the selected locale; no other
            // locale is given letter text here.
            AddLanguages();
            foreach (var (code, text) in Letters)
                EngineHost.AddStrings(DocumentsTable, code, new Dictionary<string, string> { ["letter"] = text });

            Eyelids();
            // Kept because the doze-off condition reads its Animator.
            var blink = BlinkAnimator();
            LetterDisplay();

            var letter = UIObject("Letter", UIObject("Letter Canvas").AddComponent<Canvas>().transform);
            var document = DocumentOn(letter, "letter");
            letter.AddComponent<Button>().onClick.AddListener(document.Open);
            // The book receives this same Document, so opening the letter from the button or from
            // the book's paper fires the same events and flag changes.
            ChristoffersBook(document);

            // A FlagBank must already be in the scene, or Flags.Add throws on null.
            var bank = Object.FindObjectOfType<FlagBank>();
            var read = ScriptableObject.CreateInstance<SharedBool>();
            read.name = "Phase 1_ReadLetter";
            bank.Flags.Add(read);
            var letterOpen = ScriptableObject.CreateInstance<SharedBool>();
            letterOpen.name = "Phase 1_LetterOpen";
            bank.Flags.Add(letterOpen);
            // Opening sets letterOpen and closing clears it; the shopping list's Document gets no
            // such listeners, so only the letter moves this flag.
            EngineHost.GetField<UnityEvent>(document, "onOpenDocument").AddListener(ActionObject("Letter Opened", SetFlag(letterOpen)).Execute);
            EngineHost.GetField<UnityEvent>(document, "onCloseDocument").AddListener(ActionObject("Letter Closed", SetFlag(letterOpen, false)).Execute);
            // Inverted below, so dozing off waits until no document is showing.
            var reading = letter.AddComponent<DisplayingDocumentCondition>();
            var bed = new GameObject("Bed").transform;
            // The bed's transform is turned 180 degrees about Y, so it faces -Z.
            bed.position = new Vector3(4f, 1f, 6f);
            bed.rotation = Quaternion.Euler(0f, 180f, 0f);

            var openEyes = new SetEyeStateAction();
            EngineHost.SetField(openEyes, "eyeState", EyeState.Open);
            EngineHost.SetField(openEyes, "customTime", true);
            EngineHost.SetField(openEyes, "customTimeValue", 1.5f);
            // Sets read; it is built with letterOpen and also needs the eyes open.
            var readLetter = Event("Read the letter", SetFlag(read), letterOpen);
            readLetter.Conditions.Add(EyesAre(EyeState.Open));

            var teleport = new TeleportPlayer();
            EngineHost.SetField(teleport, "destination", bed);
            var notReading = new InvertedCondition();
            EngineHost.SetField(notReading, "condition", reading);
            var dozeOff = Event("Doze off", teleport, read);
            dozeOff.Conditions.Add(notReading);
            // Layer 1 is the blink Animator's Eyelids layer; layer 0 holds only Idle and never
            // shows an eye state.
            var eyesOpen = new AnimatorEyeStateCondition();
            EngineHost.SetField(eyesOpen, "animator", blink.GetComponent<Animator>());
            EngineHost.SetField(eyesOpen, "layer", 1);
            dozeOff.Conditions.Add(eyesOpen);
            var player = Object.FindObjectOfType<PlayerController>();
            // dozeOff is not in the manager's list; it runs only through this BlinkEvent, which
            // has a 1 s closed-eyes delay, a blink speed of 0.5 and the player's move inputs to
            // turn off while blinking.
            var blinkEvent = new BlinkEvent();
            EngineHost.SetField(blinkEvent, "gameEvent", dozeOff);
            EngineHost.SetField(blinkEvent, "closedEyesDelay", 1f);
            EngineHost.SetField(blinkEvent, "overrideBlinkSpeed", true);
            EngineHost.SetField(blinkEvent, "blinkSpeedOverride", 0.5f);
            EngineHost.SetField(blinkEvent, "disableWhileBlinking", MovementInputs(player));

            // Three events, in this order: open the eyes, read the letter, then the blink that
            // carries the doze-off.
            var manager = new GameObject("Eye Events").AddComponent<EventManager>();
            manager.VerboseMode = true;
            EngineHost.SetField(manager, "events", new List<IGameEvent> { Event("Open the eyes", openEyes), readLetter, blinkEvent });
        }

        /// <summary>A document of that key in the "Documents" table.</summary>
        private static Document DocumentOn(GameObject host, string key)
        {
            // Each call makes a new Document and DocumentSo, so the letter and the shopping list
            // stay separate even though both use this table.
            var document = host.AddComponent<Document>();
            var so = ScriptableObject.CreateInstance<DocumentSo>();
            so.textOverlayTextLocalized = new LocalizedString(DocumentsTable, key);
            EngineHost.SetField(document, "document", so);
            // New events are set here so callers can fetch and extend them, as EyesAndLetter does
            // for the letter.
            EngineHost.SetField(document, "onOpenDocument", new UnityEvent());
            EngineHost.SetField(document, "onCloseDocument", new UnityEvent());
            return document;
        }

        /// <summary>Christoffer's book 4 m right of the row behind the start, at (-4, 1.7, -7), to inspect: with a pad the
        /// simulated cursor lights the paper under it (its "… Mark" shows) and Submit opens that paper: the letter (right of
        /// the middle) or a shopping list (left).</summary>
        private static void ChristoffersBook(Document letter)
        {
            // Unlike the letter, these strings go into every locale.
            AddStringsInEveryLocale(ObjectsTable, new Dictionary<string, string>
                { ["Christoffer's Book title"] = "Christoffer's book", ["Christoffer's Book remarks"] = "Papers between the pages." });
            AddStringsInEveryLocale(DocumentsTable, new Dictionary<string, string> { ["list"] = "Milk, eggs, tulip bulbs." });
            var book = With(Inspected("Christoffer's Book", new Vector3(-4f, 1.7f, -7f), "Look at the book"), ("canRotate", false), ("canInteract", true));
            // This one input array drives both the book's simulated cursor and each paper's
            // MouseClicker.
            var moves = new[] { PlayerInput("MoveHorizontal") };
            With(book.gameObject.AddComponent<ChristoffersBookSimulatedMouse>(), ("movementActions", moves));
            // The papers are 0.12 apart: the list sits at x -0.06 and the letter at +0.06 from the
            // book, both 0.11 towards -Z.
            foreach (var (name, x) in new[] { ("Shopping List", -0.06f), ("Letter Paper", 0.06f) })
            {
                var paper = Box(name, book.transform.position + new Vector3(x, 0f, -0.11f), 0.05f);
                // worldPositionStays is true, so the papers keep the world positions just computed
                // from the book's position.
                paper.transform.SetParent(book.transform, true);
                // The tag must exist in the project's tag list, because Unity throws when an
                // undefined tag is assigned.
                paper.tag = "ChristoffersBookLetter";
                var mark = Anchor(name + " Mark", paper.transform, Vector3.zero).gameObject;
                var open = new UnityEvent();
                // Only the letter paper reuses the shared Document; the list gets a new Document
                // on its own paper, keyed "list".
                open.AddListener((name == "Letter Paper" ? letter : DocumentOn(paper, "list")).Open);
                With(paper.AddComponent<MouseClicker>(), ("movementActions", moves), ("mouseUpEvent", open),
                    ("highlight", With(paper.AddComponent<ObjectBasedHighlight>(), ("highlightObject", mark))));
            }
        }

        /// <summary>The condition that the eyelids have settled in a state.</summary>
        public static EyeStateCondition EyesAre(EyeState state)
        {
            var condition = new EyeStateCondition();
            EngineHost.SetField(condition, "eyeState", state);
            return condition;
        }

        /// <summary>
        /// The doze-off blink and the document display both receive these two player inputs.
        /// </summary>
        private static List<InputSo> MovementInputs(PlayerController player) => new List<InputSo>
        {
            EngineHost.GetField<InputSo>(player, "horizontalInput"), EngineHost.GetField<InputSo>(player, "verticalInput"),
        };

        /// <summary>A full-screen image whose material's cutoff hides the view; the eyes start closed.</summary>
        private static void Eyelids()
        {
            var image = UIObject("Eyelids", UIObject("Eyelid Canvas").AddComponent<Canvas>().transform).AddComponent<Image>();
            var material = new Material(Shader.Find("Eyelids")) { name = "Eyelids" };
            material.SetFloat("_Cutoff", -0.4f);
            var handler = new EyeLidHandler { image = image };
            EngineHost.SetField(handler, "material", material);
            var component = image.gameObject.AddComponent<EyeLidHandlerComponent>();
            EngineHost.SetField(component, "Handler", handler);
        }

        /// <summary>The blink overlay's Animator: the eyelids on their own layer (index 1), closing and opening at "speed".</summary>
        private static BlinkAnimator BlinkAnimator()
        {
            var overlay = new GameObject("Blink");
            // IsOpeningEyes starts true, so the Eyelids layer rests in EyesAreOpen. Setting it
            // false plays Closing, which lasts 0.4 s at speed 1, and exit time 1 waits for the
            // clip's end before moving to EyesAreClosed. Setting it true plays Opening back to
            // EyesAreOpen. At a speed of 0.5, each clip would take 0.8 s.
            overlay.AddComponent<Animator>().runtimeAnimatorController = new EngineHost.AnimatorController("Blink")
                .Bool("IsOpeningEyes", true).Float("speed", 1f)
                .State("Idle", loop: true)
                .Layer("Eyelids")
                .State("EyesAreOpen", loop: true)
                .State("Closing", 0.4f, speedParameter: "speed")
                .State("EyesAreClosed", loop: true)
                .State("Opening", 0.4f, speedParameter: "speed")
                .Transition("EyesAreOpen", "Closing", "!IsOpeningEyes")
                .Transition("Closing", "EyesAreClosed", exitTime: 1f)
                .Transition("EyesAreClosed", "Opening", "IsOpeningEyes")
                .Transition("Opening", "EyesAreOpen", exitTime: 1f);
            var blink = overlay.AddComponent<BlinkAnimator>();
            // Index 1 matches the Eyelids layer, the same layer the doze-off condition reads.
            EngineHost.SetField(blink, "layerIndex", 1);
            return blink;
        }

        /// <summary>The document display, hidden until a document opens: a book of two facing pages with its page buttons.</summary>
        private static void LetterDisplay()
        {
            var book = UIObject("Document Display", UIObject("Document Canvas").AddComponent<Canvas>().transform);
            var turner = book.AddComponent<BookPageTurner>();
            EngineHost.SetField(turner, "leftSide", UIObject("Left Page", book.transform).AddComponent<TextMeshProUGUI>());
            EngineHost.SetField(turner, "rightSide", UIObject("Right Page", book.transform).AddComponent<TextMeshProUGUI>());
            // The page buttons call the turner directly and, being children of the display, hide
            // and show with it.
            UIObject("Next Page", book.transform).AddComponent<Button>().onClick.AddListener(turner.NextPage);
            UIObject("Previous Page", book.transform).AddComponent<Button>().onClick.AddListener(turner.PreviousPage);
            UIObject("First Page", book.transform).AddComponent<Button>().onClick.AddListener(turner.FirstPage);

            var player = Object.FindObjectOfType<PlayerController>();
            var display = book.AddComponent<DocumentDisplay>();
            EngineHost.SetField(display, "actionsThatClose", new[] { PlayerInput("Interact") });
            EngineHost.SetField(display, "movementInputGroup", MovementInputs(player).ToArray());
            EngineHost.SetField(display, "onOpenDocument", new UnityEvent());
            EngineHost.SetField(display, "onCloseDocument", new UnityEvent());
            // Deactivated only after everything is attached, so the display is fully built but
            // stays hidden.
            book.SetActive(false);
        }
    }
}
