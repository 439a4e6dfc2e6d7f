/*
 * Holds the game's dialogue as public static lists of strings, one list per kind of moment. These
 * include the opening briefing, picking and naming countries, near-miss answers, trivia, flags,
 * capitals, upgrades, a timed round, and a recurring dinosaur antagonist whose lines are all in
 * capitals. The class has no methods, so choosing a list and an entry is left to code outside it.
 * Lists whose names end in A and B hold lines that read as a first line and its follow-up. Because
 * the fields are public, static and not readonly, any code can replace or edit a list, and every
 * later reader in the same run sees that change.
 */
using System.Collections.Generic;

/// <summary>
/// A static class cannot be instantiated or inherited, so the lists are reached only through the
/// type name, as in DialogueLines.Success. With no static constructor, the field initializers run
/// in the order written, at some point before the first static field is read. None of them refers
/// to another, so reordering the declarations changes nothing.
/// </summary>
public static class DialogueLines
{
    /// <summary>
    /// The one opening line of the briefing. With a single entry, index 0 is the only valid index,
    /// and reading PreambleA[1] throws ArgumentOutOfRangeException. The comma after the last entry
    /// is allowed by the collection initializer and adds no element.
    /// </summary>
    public static List<string> PreambleA = new List<string>()
    {
        "Commander! It's time. Prepare to conquer the world!",
    };

    /// <summary>
    /// Reads as the continuation of the PreambleA line, trailing off into a question about where to
    /// begin. Shown alone or before that line, it loses the context its question depends on.
    /// </summary>
    public static List<string> PreambleB = new List<string>()
    {
        "Starting with...um...remind me Commander, where is that again?"
    };

    /// <summary>
    /// Its text assumes the player is returning to a game already under way, so it fits a resumed
    /// session rather than a new one.
    /// </summary>
    public static List<string> ContinueGame = new List<string>()
    {
        "There you are! Get back to work.",
    };

    /// <summary>
    /// Prompts asking the player to choose the next country to take, 61 entries with valid indexes
    /// 0 to 60. For a uniform random pick, System.Random.Next(NextCountry.Count) is Next(61) and
    /// returns 0 to 60 inclusive. A fixed 61 instead of Count would drift out of step as soon as a
    /// line is added or removed. Several entries embed \" escapes, which become literal double
    /// quotes in the text.
    /// </summary>
    public static List<string> NextCountry = new List<string>()
    {
        "Now where should we liberate next?",
        "What is our next target, Number Two?",
        "Where should we send our armies now?",
        "Well what next? Get on with it.",
        "Go on, these countries won't conquer themselves.",
        "Now, where were we?",
        "Eh? We're conquering again? Get on with it then.",
        "You get the next one, I'm going for tea.",
        "How did I amass my armies and power? Funny, I can't remember. Choose the next country Commander.",
        "Onwards and upwards, Commander! What's next?",
        "If you're not sure where to conquer next, trying throwing a dart at a globe.",
        "I smell victory on the horizon. Onwards!",
        "Where were we? More importantly, where are we?",
        "Who knew world domination would be so difficult? I'll let you handle the next one.",
        "The longer we wait, the more our enemies learn about geography. Get to it!",
        "No dillydallying, Commander.",
        "Should we conquer Antarctica? Is that the one on the top or bottom? Gah, nevermind.",
        "If we conquer the world, we can erase all the borders and live as one. No need to remember the countries! It will be glorious.",
        "Conquer the next country, Commander.",
        "Get on with it, we don't have all day! Or do we? What time is it?",
        "Quick, conquer the world before someone notices what we're doing.",
        "The spymaster seems keen on finding a good location for an evil base. You could conquer somewhere suitable for her.",
        "Hmmmmm. Where to next?",
        "I miss the old days. Eastern Europe was so much easier to remember when most of it was just called \"The Soviet Union\".",
        "Back in my day I would conquer countries with one eye closed. I had a condition.",
        "Is the spymaster missing an eye or is her eyepatch just for show? We'll never know for sure.",
        "After we've conquered the world, we'll conquer the stars! I'll be relying on you to name those too.",
        "Is that New Zealand? Ridiculous! When did we start putting New Zealand on maps?",
        "See if you can conquer the countries with the best cuisines next. I'm peckish.",
        "Where to go next? Just close your eyes and pick a country. That's what I always do.",
        "So many countries, so little time! Continue, Commander.",
        "Everyone seems to think a banana republic is a bad thing, but I love bananas.",
        "We shall bring stability, prosperity, and peace to every single country whether they want it or not.",
        "Liberty waits for no-one! Go on Commander, pick the next country.",
        "Get off your phone and focus Commander! Choose the next country.",
        "Do any of our henchmen know how to make a decent coffee? Do we have coffee?",
        "Why does there have to be so MANY countries? Whose idea was this anyway?",
        "I thought about getting into politics years ago, but as it turns out this is much easier.",
        "There was something I had to do, something regarding sharks...gah, it probably wasn't important.",
        "We were going to conquer all the small countries too, but I have trouble seeing them without my glasses.",
        "The campaign is going well! It's time for some Champagne. Campaign Champagne. Hah! Let's conquer France.",
        "Geology is a powerful tool, remember that. Or am I thinking of Geography?",
        "Knowledge is power, Commander. Having vast armies and riches also helps.",
        "The people think we're running some kind of autocracy here but all we're doing is geography!",
        "Who needs statecraft when you have aircraft? We do have an airforce, don't we?",
        "Do you think we should get a sofa for the war room? Perhaps a coffee machine, too.",
        "Our evil lair used to be filled with traps, until Health and Saftey had a go at us.",
        "This may not be the finest evil lair, but the rent is resonable and we're close to a train station.",
        "You may wonder how we have so many loyal henchmen. The trick is to offer an excellent dental plan and a living wage.",
        "Keep at it, Commander. Where to now?",
        "Mobilise the troops and point them in the right direction. Any direction will do, really.",
        "Pick a country, any country.",
        "I'd look all this up myself, but I can't seem to get the hang of the internet.",
        "We have an atlas somewhere if you need it. It was published in 1902, so it's almost up-to-date.",
        "No one has come around to install the WiFi here yet, probably because it's a secret base.",
        "I'm very diplomatic. I have an entire army of diplomats ready to diplomatize the world!",
        "You represent our intelligence budget, Commander. Just thought you should know.",
        "We tried to conquer the moon once but the project never really got off the ground.",
        "We have a wall of flags in the next room. Unfortunately no one thought to label them.",
        "My favourite asset is my beard, closely followed by The Maldives.",
        "I could do all this myself but I thought I'd give someone else a chance.",

    };

    /// <summary>
    /// Its text treats the answer as almost right, for example "Just one letter off". How closeness
    /// is measured is not decided here. It is written as new List&lt;string&gt; without
    /// parentheses, which with a collection initializer is the same as calling the parameterless
    /// constructor.
    /// </summary>
    public static List<string> TypoEntered = new List<string>
    {
          "That's not right but it's close.",
          "Fix your error, Commander. I'll forgive you this once.",
          "Just one letter off, I think.",
    };

    /// <summary>
    /// Replies for a correctly named country, 34 entries with indexes 0 to 33. Each entry reads on
    /// its own, unlike the A/B pairs, so any one can be shown without a lead-in.
    /// </summary>
    public static List<string> Success = new List<string>()
    {
        "That sounds about right. Nothing can stop us now!",
        "Yes, of course. I knew that.",
        "That's the one! Excellent job, Commander.",
        "Yes, that's probably the one.",
        "Right you are. I thought that shape looked familiar.",
        "Impressive. Should I be paying you more? Remind me later.",
        "Indeed, it was on the tip of my tongue.",
        "It is really? I could have sworn otherwise...",
        "You sound like you know what you're talking about, I'm convinced.",
        "Yes, I hear it's lovely this time of year.",
        "That is correct, Commander.",
        "So that's what they're calling it these days? Ridiculous.",
        "Yes, I think you might be right.",
        "That's the one. But doesn't it seem blurry to you? Where are my glasses?",
        "Out with the old, in with the older!",
        "We are unstoppable!",
        "They will make a fine addition to our empire.",
        "Of course it is, yes. I was just caught up on the spelling.",
        "Excellent, get someone to write a sticky note before we forget.",
        "Well done, I don't know how you do it.",
        "Is it really? I was calling it something else this whole time.",
        "Yes. Of course. Obviously.",
        "What's happening? Oh, you've conquered something! Well done.",
        "Yes, I was just about to say that.",
        "Ah! I knew it started with that letter.",
        "Yes, yes. Carry on.",
        "Of course! My cousin lives there.",
        "Is that right? Well I never.",
        "I can't believe it, but alright.",
        "Well done. How could anyone have guessed that?",
        "That wasn't obvious at all.",
        "That was just a test, as usual.",
        "You know it, I know it. We all know it.",
        "Ah, that's where they've been hiding.",
    };

    /// <summary>
    /// Two lines that announce a wrong answer with a reason. FailureB's "Try again" reads as the
    /// prompt that comes next, so the pair makes sense shown A then B.
    /// </summary>
    public static List<string> FailureA = new List<string>()
    {
        "Our troops on the ground report that we're wrong. Some of them have deserted out of embarassment.",
        "You're wrong, one of our armies got lost trying to find the place.",
    };

    /// <summary>
    /// The single follow-up to a FailureA line. Shown before it, it would ask for a retry before
    /// the mistake is announced.
    /// </summary>
    public static List<string> FailureB = new List<string>()
    {
        "Try again, Commander.",
    };

    /// <summary>
    /// Spoken in mixed case from the player's side, reacting to the antagonist by name. It answers
    /// the all-capitals EnemyAppearA line declared further down, since declaration order has no
    /// effect on static fields that do not reference each other.
    /// </summary>
    public static List<string> EnemyAppearB = new List<string>()
    {
        "Blast, it's Dino Dictator! My worst enemy. We must defeat him before more countries fall to his tyrannical tyrannosaurus rule!",
    };

    /// <summary>
    /// Ends with a colon, so it is a lead-in that expects a question to be shown right after it. On
    /// its own it reads as cut off.
    /// </summary>
    public static List<string> EnemyQuestion = new List<string>()
    {
        "Fine work. To kick out this decrepit dino, we have to demonstrate our knowledge to the nation:",
    };

    /// <summary>
    /// Two lead-ins for asking again. The first ends with a colon like EnemyQuestion, and both
    /// assume an earlier attempt has already been made.
    /// </summary>
    public static List<string> EnemyQuestionRevisit = new List<string>()
    {
        "Let's try this again:",
        "Try again. You shall know geography, or you shall know pain.",
    };

    /// <summary>
    /// Both entries begin "Correct!" and narrate the antagonist being driven out.
    /// EnemyFightSuccessB holds his all-capitals reply to the same outcome.
    /// </summary>
    public static List<string> EnemyFightSuccessA = new List<string>()
    {
        "Correct! With help from the inspired citizenry, our armies drove off the dino dictator with dino-sized brooms. Shoo, you repulsive reptile!",
        "Correct! We launched a propaganda campaign about the Dino Dictator's tiny arms, and he was forced to withdraw from embarassment.",
    };

    /// <summary>
    /// The mixed-case narration for a wrong answer against the antagonist. His own gloating lines
    /// for that outcome are the capitals entries in EnemyFightFailure.
    /// </summary>
    public static List<string> EnemyOverFailure = new List<string>()
    {
        "Curses, you're wrong! Looks like we'll have to push him out manually. Call forth the henchmen with poking sticks.",
    };

    /// <summary>
    /// Sets up a search across several countries for stored weapons and resources. Its text leads
    /// into MissionSelect, which asks for a group of countries, and MissionConfirm then
    /// acknowledges the choice.
    /// </summary>
    public static List<string> MissionFirst = new List<string>()
    {
        "We stockpiled superweapons and resources, but I can't recall where we left them. We might have to search a few countries.",
    };

    /// <summary>
    /// One prompt, phrased as a question about which group of countries to pick.
    /// </summary>
    public static List<string> MissionSelect = new List<string>()
    {
        "Which of these country groups should we try to conquer?",
    };

    /// <summary>
    /// Five acknowledgements of the chosen group, indexes 0 to 4. Each one speaks as if the choice
    /// has already been made, so they fit after the selection and not before it.
    /// </summary>
    public static List<string> MissionConfirm = new List<string>()
    {
        "Yes, the resources will be somewhere there.",
        "With any luck, we'll find that stockpile.",
        "That's not such a large area is it? I'm sure we'll find those resources.",
        "I'm almost completely certain those resources will be there.",
        "Yes, I'm ninty-nine percent sure we'll find those resources there. Or rather, eighty percent. A strong sixty.",
    };

    /// <summary>
    /// Its text promises that one country and all of its neighbours are taken at once. The lists
    /// here only state this; they do not carry it out.
    /// </summary>
    public static List<string> SuperWeaponAim = new List<string>()
    {
        "The superweapon is ready, Commander. It can instantly conquer any country in the world, and all of its neighbours. Choose your target!",
    };

    /// <summary>
    /// Five results of firing, indexes 0 to 4. Each entry names its weapon in capitals inside an
    /// otherwise mixed-case sentence, so changing the case of the whole string would lose that
    /// emphasis.
    /// </summary>
    public static List<string> SuperWeaponFire = new List<string>()
    {
        "We unleashed our top secret weapon: MONEY! We paid off a bunch of countries to join our cause.",
        "The GIANT MOON LASER didn't actually hurt anyone, but they were all impressed by the light display and happily joined us.",
        "The CLONE ARMY was unleashed! Legions of adorable clone kittens overran our enemies with cuteness until they joined our cause.",
        "We created the ultimate propaganda machine: A SWEET ANIME. Everyone in those countries thinks we're awesome now.",
        "I have been preparing a great weapon for years. I call it: ASKING NICELY. They agreed to join us.",
    };

    /// <summary>
    /// The single line for a lost campaign, with its final order in capitals.
    /// </summary>
    public static List<string> GameLoss = new List<string>()
    {
        "Fool! The last of our armies have deserted, no thanks to you! DISPOSE OF THE Commander!",
    };

    /// <summary>
    /// The single line for a won campaign. Its text treats the last country as already taken.
    /// </summary>
    public static List<string> GameWin = new List<string>()
    {
        "Haha, that did it! That's the last one! Well done Commander...uh, what was your name again?",
    };

    /// <summary>
    /// Announces the antagonist's attack. The text leads into one of two outcomes: OverrunLoss, or
    /// OverrunSurvive followed by OverrunSurviveB.
    /// </summary>
    public static List<string> Overrun = new List<string>()
    {
        "Cretaceous curses! The Dino Dictator has launched an offensive offensive, saying mean things to our soliders.",
    };

    /// <summary>
    /// Outcome line for failing to hold the attack back. The all-capitals OverrunB entries echo its
    /// "hang out with him" threat from the antagonist's side.
    /// </summary>
    public static List<string> OverrunLoss = new List<string>()
    {
        "Our soldiers can't hold them back! The Dino is here, run for your lives or you'll have to hang out with him!",
    };

    /// <summary>
    /// Outcome line for surviving the attack. OverrunSurviveB reads as its warning follow-up.
    /// </summary>
    public static List<string> OverrunSurvive = new List<string>()
    {
        "Our armies were exausted building a massive electric fence which seemed to stop the Dino Dictator in his tracks.",
    };

    /// <summary>
    /// Follow-up to OverrunSurvive, warning that the attacks will return. It makes no sense shown
    /// before that line.
    /// </summary>
    public static List<string> OverrunSurviveB = new List<string>()
    {
        "The Dinos will be back though, and in greater numbers.",
    };

    /// <summary>
    /// Introduces a special strike force and the name of its launch. The B line below reads as a
    /// reply from someone else correcting that wording.
    /// </summary>
    public static List<string> IntroduceCraigA = new List<string>()
    {
        "Good news Commander! We have a special strike force ready to go. Talk to Henchman Craig to launch the BlitzCraig.",
    };

    /// <summary>
    /// Addresses the player as "Sir" and trails off, so it reads as a reply to the line above
    /// rather than an opener.
    /// </summary>
    public static List<string> IntroduceCraigB = new List<string>()
    {
        "Sir, that's not quite what it's... nevermind.",
    };

    /// <summary>
    /// The strike force's single ready line.
    /// </summary>
    public static List<string> CraigReady = new List<string>()
    {
        "My forces are ready to go, Commander.",
    };

    /// <summary>
    /// Asks where to start the timed offensive and stresses speed. The next lists carry the
    /// questions and answers of that round.
    /// </summary>
    public static List<string> CraigLaunch = new List<string>()
    {
        "We need to identify each country as quickly as possible. Where should we launch the offensive?",
    };

    /// <summary>
    /// The first question of the timed round. It asks "Which country is this?" without naming one,
    /// so a country has to be shown alongside it.
    /// </summary>
    public static List<string> CraigFirst = new List<string>()
    {
        "Go go go! Which country is this?",
    };

    /// <summary>
    /// Confirms a right answer and asks the next question in the same line, so the round can go on
    /// without a separate prompt.
    /// </summary>
    public static List<string> CraigCorrect = new List<string>()
    {
        "Yes that's it! What is this next country?",
    };

    /// <summary>
    /// Rejects a wrong answer and, like the correct-answer line, asks for the next country in the
    /// same breath.
    /// </summary>
    public static List<string> CraigIncorrect = new List<string>()
    {
        "That's not it damn it! Quickly what's next?",
    };

    /// <summary>
    /// Two lines for the end of the timed round, indexes 0 and 1. Both say time is up, so they fit
    /// only once the round is over.
    /// </summary>
    public static List<string> CraigComplete = new List<string>()
    {
        "Well, that was stressful. Time's up Commander.",
        "Time's up. Don't worry about the explosions, they're metaphorical.",
    };

    /// <summary>
    /// Addresses the player as "Sir" and speaks of "our leader" in the third person, unlike the
    /// many lists where the leader speaks to "Commander". The task is to find capital cities among
    /// countries already held.
    /// </summary>
    public static List<string> CapitalQuestionA = new List<string>()
    {
        "Sir! Our leader has set up recruitment centres in some of the capital cities we control...but he's forgotten which ones.",
    };

    /// <summary>
    /// Success line for the capitals search, in the same "Sir"-free but third-party voice.
    /// </summary>
    public static List<string> CapitalSuccess = new List<string>()
    {
        "Well done, we found them! I hope they aren't easily embarrassed.",
    };

    /// <summary>
    /// Failure line for the capitals search, again addressing the player as "Sir".
    /// </summary>
    public static List<string> CapitalFailure = new List<string>()
    {
        "Um...nope not there. Don't worry Sir, we'll find them eventually.",
    };

    /// <summary>
    /// Asks which country to ask the army about, before any suggestions exist.
    /// </summary>
    public static List<string> AskArmy = new List<string>()
    {
        "So you'd like to ask the army for help? A risky business, Commander. What country should we ask them about?",
    };

    /// <summary>
    /// Presents the army's suggestions. It promises that at least one is correct, so whatever is
    /// shown after it has to keep that promise for the line to hold.
    /// </summary>
    public static List<string> AskArmyQuestion = new List<string>()
    {
        "These are the suggestions we got back from the army. At least one of them should be correct. Here goes nothing!",
    };

    /// <summary>
    /// Three lines for a correct pick, indexes 0 to 2, each expressing relief.
    /// </summary>
    public static List<string> AskArmyCorrect = new List<string>()
    {
        "Phew, that was the one. We should promote that soldier who suggested it. It's a shame we didn't record their name.",
        "Well done Commander, no-one has to get fired tonight.",
        "Fantastic. Phew.",
    };

    /// <summary>
    /// The single line for a wrong pick. It describes a penalty in the story only; nothing here
    /// applies one.
    /// </summary>
    public static List<string> AskArmyFailure = new List<string>()
    {
        "Oh, oh dear. That one was incorrect so we had to fire a division to make an example. Geography is important!",
    };

    /// <summary>
    /// Declared apart from the other strike-force lists. Its text pauses the timed round and says
    /// it can resume later.
    /// </summary>
    public static List<string> CraigPause = new List<string>()
    {
        "Phew, time for a breather. We can start again when you're ready.",
    };

    /// <summary>
    /// Ends with a colon, so a question is expected right after it.
    /// </summary>
    public static List<string> AskTrivia = new List<string>()
    {
        "Commander! An important strategic question has just come in:",
    };

    public static List<string> TriviaSuccess = new List<string>()
    {
        "That's right, how could I forget?",
        "Correct! I was just testing you, Commander.",
        "Our spies have confirmed that you are correct.",
        "What is this strange feeling? I think I’m...impressed.",
    };

    /// <summary>
    /// Sixteen replies for a wrong trivia answer, indexes 0 to 15. For example,
    /// Next(TriviaFailure.Count) returns a value from 0 to 15.
    /// </summary>
    public static List<string> TriviaFailure = new List<string>()
    {
        "It turns out you're horribly wrong, but no judgement here Commander.",
        "Not correct, Commander. Better luck next time.",
        "I would have thought so too Commander, but that's not correct.",
        "Bzzt, wrong! Sorry Commander.",
        "Nope. At least this isn't a pub quiz, I take those seriously.",
        "Nope, not that one.",
        "To be honest I would've chosen the same thing. Maybe.",
        "A commander must be able to make difficult decisions. And hopefully they're sometimes correct.",
        "You were testing me this time, I'm sure.",
        "I'd tell you to ask the audience for help if there was anyone that cared enough to watch.",
        "Use your intel! Not every time. But definately sometimes.",
        "You're under a lot of pressue. I'd help, but I don't want to.",
        "Close, but no cigar. There's an embargo on cigars.",
        "Bad luck.",
        "Not really.",
        "No matter how you spin it, that's very wrong.",
    };

    /// <summary>
    /// Ends with an ellipsis and names no country, so it is a lead-in to a reveal about a country
    /// shown with it.
    /// </summary>
    public static List<string> EnemyNoticed = new List<string>()
    {
        "Commander, we have strange reports coming in from this country...",
    };

    /// <summary>
    /// States the demand that a held country be named correctly, leading into RevoltSuccess or
    /// RevoltFailure.
    /// </summary>
    public static List<string> Revolt = new List<string>()
    {
        "This country is in revolt! They demand to know if we remember what they're called. A little help, Commander?",
    };

    /// <summary>
    /// Outcome line for naming the revolting country correctly.
    /// </summary>
    public static List<string> RevoltSuccess = new List<string>()
    {
        "Phew. Of course. The citizens are pleasantly surprised, and have shared a little of their knowledge with us.",
    };

    /// <summary>
    /// Outcome line for getting the revolting country wrong.
    /// </summary>
    public static List<string> RevoltFailure = new List<string>()
    {
        "That's not it, apparently. We had to send in an army bearing fruit baskets with vague apologetic assurances.",
    };

    /// <summary>
    /// Sets the scene of a mob waving a flag. FlagQuestionB then asks the question, so A comes
    /// before B.
    /// </summary>
    public static List<string> FlagQuestionA = new List<string>()
    {
        "Come quick! We've got an angry mob at the door, waving a flag.",
    };

    /// <summary>
    /// The question that follows FlagQuestionA, asking which held country the flag belongs to.
    /// </summary>
    public static List<string> FlagQuestionB = new List<string>()
    {
        "One of the countries we've conquered is angry with us, but which one?",
    };

    /// <summary>
    /// Six replies for naming the flag correctly, indexes 0 to 5. Each turns the mob into something
    /// harmless.
    /// </summary>
    public static List<string> FlagSuccess = new List<string>()
    {
        "That's the one! As it turns out they wanted independence, but they settled for cake.",
        "You've got it. Apparently the mob didn't want anything, they were just lost.",
        "Excellent. Thankfully, it wasn't an angry mob but just some patriotic sports fans passing through.",
        "Fabulous. They wanted our heads but settled for tax breaks.",
        "Well done. They wanted revolution so we gave them the appropriate forms to fill out. That'll keep them busy.",
        "You're right! The mob were going to start a riot but we convinced them to reschedule.",
    };

    /// <summary>
    /// Five replies for naming the flag wrong, indexes 0 to 4.
    /// </summary>
    public static List<string> FlagFailure = new List<string>()
    {
        "I think we offended them. They made away with my favourite mug.",
        "Tragic. The mob had had a bad day and this was just the cherry on top.",
        "I think we hurt their feelings.",
        "They're disappointed, but I think they understand.",
        "An excellent power move, Commander. Don't let them think we care enough to know what their flag is.",
    };

    /// <summary>
    /// Nine lines offering an upgrade, indexes 0 to 8. Several refer to "that last country", so
    /// they fit right after a country has been taken.
    /// </summary>
    public static List<string> Upgrades = new List<string>()
    {
        "We located some mad scientists who can provide some mad science upgrades. What would you like?",
        "With great power comes rewards. Go ahead and choose an upgrade.",
        "We struck an unresonable amount of GOLD! With that, we can purchase an upgrade.",
        "Some nerds joined our cause. We're putting them to good use on this next upgrade.",
        "That last country we conquered had piles of filthy money. Let's reappropriate it into an upgrade.",
        "Our leader forgot about a cache of supplies which we have now rediscovered. What should we use it for?",
        "We're taxing the hell out of that last country we conquered. Let's put it to good use.",
        "How are we finding entire armies in chests? I try not to think about it too much.",
        "Apparently we had an offshore bank account there, who knew?",
    };

    /// <summary>
    /// One line announcing that an upgrade is available to be opened later, which is separate from
    /// the choosing prompts above.
    /// </summary>
    public static List<string> UpgradesReady = new List<string>()
    {
        "We found a war chest! Open it when you're ready.",
    };

    /// <summary>
    /// Eight replies after an upgrade is picked, indexes 0 to 7. Each assumes the choice is already
    /// made.
    /// </summary>
    public static List<string> UpgradesChosen = new List<string>()
    {
        "A fine choice, Commander.",
        "Not the upgrade I would've chosen, but you do you.",
        "Whatever floats your boat.",
        "I'm sure we'll find a use for it.",
        "Fabulous.",
        "I'll add it to the pile.",
        "The more the better.",
        "That was just sitting around for the taking, apparently.",
    };

    /// <summary>
    /// The antagonist's first claim on a country, in capitals like all his lines. The mixed-case
    /// EnemyAppearB line declared earlier reads as the reply to it.
    /// </summary>
    public static List<string> EnemyAppearA = new List<string>()
    {
        "I AM DINO DICTATOR AND I CLAIM THIS COUNTRY FOR MY DINO DOMAIN",
    };

    /// <summary>
    /// The antagonist's lines as he spreads. One entry holds a run of spaces before "...JUST
    /// KIDDING", and those spaces are part of the value, so trimming or collapsing whitespace
    /// changes how it reads. The entry after it answers it, but nothing here keeps the two
    /// together.
    /// </summary>
    public static List<string> EnemySpread = new List<string>()
    {
        "FEAR ME, MY DINO EMPIRE GROWS",
        "MY DINO DOMAIN EXTENDS MUCH FURTHER THAN MY TINY DINO ARMS",
        "DINO DEMOCRACY? NOT ON MY WATCH",
        "DINOSAURS RULE",
        "I WILL BUILD A WORLD GOVERNMENT AND THE GOVERNMENT WILL BE ME",
        "WATCH OUT WORLD",
        "I CAN ONLY HOPE I'M MAKING DAD PROUD",
        "I AM A FAIR TYRANT, I TYRANNISE EVERYONE EQUALLY",
        "I'M CATCHING UP, JUST YOU WATCH",
        "MAKING MY WAY DOWNTOWN",
        "DON'T MIND ME",
        "THE WORLD IS MY OYSTER AND I LOVE SEAFOOD",
        "NOTHING TO SEE HERE",
        "I'M JUST REUNITING THE ETHNICALLY DINO",
        "THIS USED TO BE MY HOMELAND",
        "I WAS ELECTED FAIRLY    ...JUST KIDDING",
        "NO THEY ACTUALLY DID ELECT ME THIS TIME",
        "IF ONLY MY FRIENDS WERE HERE TO SEE THIS",
        "I CALL DIBS",
        "I'M AN INVASIVE SPECIES",
        "I'M IN MY ELEMENT",
        "KING OF THE DINOSAURS, BABY",
        "I'M THE UNDERDOG HERE. AN UNDERDINO, IF YOU WILL",
        "WHAT I LACK IN GRAMMAR I MAKE UP FOR IN ENTHUSIASM",
        "MY WHAT BIG TEETH I HAVE",
        "I'LL JUST TAKE THIS",
        "IT'S BETTER THIS WAY",
        "I GET ANXIOUS IF I DON'T CONQUER ANYTHING",
        "THE BORDERS ARE ALL MADE-UP ANYWAY",
    };

    /// <summary>
    /// Twenty-three taunts, indexes 0 to 22, spoken over a country he holds. The last entry has no
    /// trailing comma, which the initializer accepts just as it accepts one. The popcorn taunt is
    /// echoed by an entry in EnemyFightFailure.
    /// </summary>
    public static List<string> EnemyTaunt = new List<string>()
    {
        "HOW CAN YOU CONQUER THIS COUNTRY IF YOU DON'T KNOW WHAT IT'S CALLED?",
        "JUST TRY ME",
        "JUST LET ME HAVE THIS",
        "DON'T EMBARRASS YOURSELF",
        "JUST GIVE UP WHILE YOU'RE AHEAD",
        "I DON'T BELIEVE IN YOU",
        "RUDE, I WAS HERE FIRST",
        "I ALREADY CALLED DIBS ON THIS ONE",
        "PREPARE TO BE DISAPPOINTED",
        "LET IT GO, GEOGRAPHY ISN'T EVEN IMPORTANT",
        "RESISTANCE IS FUTILE",
        "I DON'T LIKE CONFRONTATION",
        "WHY ARE YOU LIKE THIS",
        "WHY DO YOU DO THIS TO ME",
        "I HOPE YOU LIKE LOSING",
        "I HAVE ONE WEAPON AND THAT WEAPON IS TRIVIA QUESTIONS",
        "WE MEET AGAIN",
        "IT'S ALMOST LIKE YOU'RE TARGETING ME SPECIFICALLY",
        "WHY CAN'T WE SETTLE THIS DIPLOMATICALLY",
        "FIGHT ME IRL",
        "THIS WILL BE GOOD, I'M GETTING POPCORN",
        "I'D LIKE TO SEE YOU TRY",
        "OKAY BUT NO CHEATING"
    };

    /// <summary>
    /// The antagonist's replies when he is driven out, the capitals counterpart to
    /// EnemyFightSuccessA. One entry starts with spaces before "...WHAT", and another uses \"
    /// escapes for literal double quotes.
    /// </summary>
    public static List<string> EnemyFightSuccessB = new List<string>()
    {
        "YOU GOT LUCKY THIS TIME",
        "I WILL RETURN",
        "WHAT A JOKE",
        "      ...WHAT",
        "HOW DID THIS HAPPEN",
        "THIS IS JUST NOT MY DAY",
        "I CAN'T BELIEVE YOU KNEW THAT. WHAT A NERD",
        "WHATEVER I DIDN'T WANT IT ANYWAY",
        "PFFT IT WAS EXPENDABLE",
        "ALL PART OF MY GRAND PLAN",
        "I'M NOT ANGRY, I'M DISAPPOINTED",
        "THIS SUCKS",
        "I THOUGHT WE WERE FRIENDS",
        "I DON'T APPRECIATE YOUR WRECKLESS BEHAVIOUR",
        "I WAS GOING TO INVITE YOU TO MY BIRTHDAY PARTY BUT I CHANGED MY MIND",
        "THIS CHANGES NOTHING",
        "THAT'S JUST NOT FAIR",
        "CRUEL WORLD, CRUEL WORLD",
        "I SURVIVED AN EXTINCTION EVENT, I CAN SURVIVE YOU",
        "LITTLE KNOWN FACT, ALL MY FRIENDS ARE DEAD",
        "THEY WOULD'VE PREFERRED ME",
        "SO UNNECESSARY",
        "WE WOULD HAVE BEEN GREAT TOGETHER",
        "THAT'S IT, I'M BLOCKING YOU ON SOCIAL MEDIA",
        "THANKS FOR NOTHING",
        "I'M NOT FEELING VERY APPRECIATED",
        "A TEMPORARY SETBACK",
        "I WROTE FANFICTION ABOUT YOU. IT'S CALLED \"THE COLDHEARTED COMMANDER\"",
        "WHAT ABOUT MY RIGHTS",
        "THAT WAS COMPLETELY UNCALLED FOR",
        "I HAD THE POPULAR VOTE",
        "I MADE BROWNIES BUT I'M NOT GOING TO SHARE THEM NOW",
        "YOU BREAK MY HEART",
        "THIS IS LESS THAN IDEAL",
        "DO YOU EVER WONDER IF WE LIVE IN A SIMULATION",
        "I'M GOING TO WRITE YOU A STRONGLY WORDED LETTER",
        "I HOPE YOU'RE HAVING A GOOD TIME BECAUSE I'M NOT",
        "HEY I WORKED HARD FOR THAT",
        "THIS DINOSAUR IS DINO-SORE",
        "RIGGED",
        "YOU JUST GUESSED THAT ONE"
    };

    /// <summary>
    /// Forty gloats after a wrong answer against him, indexes 0 to 39. They are his side of the
    /// outcome that EnemyOverFailure narrates.
    /// </summary>
    public static List<string> EnemyFightFailure = new List<string>()
    {
        "WRONG! THE DINO DOMAIN WINS AGAIN",
        "HAHA YOU DON'T KNOW ANYTHING",
        "WOW EVEN I KNEW THAT",
        "SHAME LOL",
        "THIS IS A DRAIN ON YOUR RESOURCES",
        "I'M EMBARRASSED FOR YOU",
        "STUDY MORE NEXT TIME NERD",
        "IS THIS YOUR FIRST TIME OR SOMETHING",
        "I THOUGHT HUMANS WERE SMART",
        "IT'S THE SURVIVAL OF THE FITTEST. HINT: I'M THE FITTEST",
        "I THOUGHT EVERYONE KNEW THAT",
        "THE PEOPLE WILL BE SO DISAPPOINTED",
        "TOO BAD THERE'S NO BANDAGE FOR EMBARRASSMENT",
        "MY INSINCERE CONDOLENCES",
        "YOU KNOW YOU CAN JUST SEARCH IT ON THE INTERNET RIGHT",
        "WHY AM I NOT SURPRISED",
        "THERE GOES YOUR TROOPS, I HOPE YOU DON'T NEED THOSE",
        "THE REAL WINNER HERE IS IGNORANCE",
        "GO BACK TO SCHOOL",
        "YOU DESERVED THAT",
        "THIS IS WHY YOU'RE SINGLE",
        "IT'S PRACTICALLY COMMON KNOWLEDGE",
        "CLASS DISMISSED",
        "PREDICTABLE",
        "SO INCORRECT",
        "YOU AND I ARE THE SAME. WE'RE BOTH TERRIBLE AT GEOGRAPHY",
        "WHOOPSIE DAISY",
        "YOU HURT SO MANY FEELINGS TODAY",
        "STOP SECOND-GUESSING YOURSELF. OR MAYBE DO IT MORE",
        "IT HAPPENS TO THE BEST OF US",
        "FIRST TIME?",
        "THOROUGHLY WRONG",
        "OH I GET IT YOUR FINGER SLIPPED",
        "ZERO OUT OF FIVE STARS",
        "THIS POPCORN IS DELICIOUS",
        "I CAN'T BELIEVE SOMEONE LET YOU GRADUATE",
        "HERE'S A ROADSIGN THAT DESCRIBES YOUR FUTURE. SLOW: SCHOOL AHEAD",
        "NOT YOUR FINEST MOMENT",
        "IT COULD BE WORSE. WAIT NO IT COULDN'T",
        "YOU COULD USE YOUR INTELLIGENCE BUT IT APPEARS YOU HAVE NONE"
    };

    /// <summary>
    /// Twenty lines for his return after being driven out, indexes 0 to 19. Several, like "GUESS
    /// WHO'S BACK", only make sense after an earlier defeat.
    /// </summary>
    public static List<string> EnemyReappear = new List<string>()
    {
        "GUESS WHO'S BACK",
        "IF NOTHING ELSE, I'M PERSISTENT",
        "I BET YOU DIDN'T SEE THIS COMING",
        "THE DINO DICTATOR RISES AGAIN",
        "CAN'T STOP WON'T STOP",
        "DINO DICTATOR, BACK IN THE HOUSE!",
        "YOU THOUGHT I WAS DONE? WELL I WASN'T",
        "MUM ALWAYS SAID TO GIVE 110% SO HERE I AM",
        "THIS TIME IT WILL BE DIFFERENT",
        "I'VE BEEN WORKING OUT",
        "ALL I WANT IS COMPLETE SOVEREIGNTY, IS THAT TOO MUCH TO ASK",
        "MY ARMS ARE SMALL BUT MY HEART IS BIG",
        "I CLAIM THIS COUNTRY. THERE ARE MANY LIKE IT, BUT THIS ONE IS MINE",
        "I AM TERRIFIED OF FAILURE",
        "DINOS WERE HERE FIRST, DINOS WILL BE HERE LAST",
        "CONQUERING IS THE ONLY WAY I CAN FEEL SOMETHING",
        "ANYONE ELSE REMEMBER THE GOOD OLD GONDWANA DAYS? NO? JUST ME?",
        "I COULD DEFEAT YOU WITH BOTH ARMS TIED BEHIND MY BACK...IT'S AN EXPRESSION",
        "I WAS BORN FOR THIS",
        "I'M FREE, FIERCE, AND FABULOUS"
    };

    /// <summary>
    /// Two capitals gloats that echo the OverrunLoss text, so they fit the lost-attack outcome
    /// rather than the survived one.
    /// </summary>
    public static List<string> OverrunB = new List<string>()
    {
        "WHO'S THE FOSSIL NOW, HUMAN?!",
        "HAHA NOW YOU HAVE TO HANG OUT WITH ME"
    };
}
