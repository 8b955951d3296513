/*
 * Runs a card game in a Unity scene: each player holds one card and may swap it with the next
 * player, and each round the players holding the highest card below a king lose a life. Start
 * either seats a new table or restores a saved one. A chain of coroutines then drives each round:
 * NewRound deals and runs turns, followed by DealerTurn, CheckCards and Payup, and
 * PrepareForNewRound either loops back or ends the game. Steps are sequenced by fixed waits and
 * shared flags (buttonClicked, doneWithMoves, adShown), not by return values, so changing one
 * step's duration means adjusting the waits after it. Seat 0 is the human and every other seat is
 * a computer player, and SaveAndQuit and LoadGame keep the table in a binary file under the
 * persistent data path.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using UnityEngine.SceneManagement;
using System;
using System.IO;
using System.Collections.Generic;
using System.Runtime.Serialization.Formatters.Binary;


public class TableScript : MonoBehaviour {

	public Camera cam;
	public GameObject cardSpritePrefab;
	public GameObject coinSpritePrefab;
	public GameObject deckPrefab;
	public GameObject adManagerPrefab;

    //ui elements
    public GameObject playerOptions;
    public GameObject gameInfo;
    public AdManagerScript adManager;

    /// <summary>
    /// Snapshot written by SaveAndQuit and read by LoadGame; BinaryFormatter needs the Serializable
    /// attribute. Arrays are indexed by seat, and on load the player count comes from
    /// playerCards.Length.
    /// </summary>
    [Serializable]
    class GameData {
        public int[] lives;
        public Card[] playerCards;
        public Card[] deck;
        public bool gotScrewed;
        public int dealer;
        public int turnCount;
    }

    /// <summary>
    /// Indexed by seat; SetupPlayers puts seat 0 at the bottom and fills the rest up the left side,
    /// across the top and down the right side.
    /// </summary>
    public Player[] players;
	public Deck deck;
    public int dealer;
    public int turnCount;

    //player buttons
	public Button option1;
	public Button option2;
    public Button saveAndQuit;
	/// <summary>
	/// Set by button listeners and polled by WaitUntil in the turn coroutines, which reset it to
	/// false after each choice.
	/// </summary>
	public bool buttonClicked;

    //static public variables
	public static int numPlayers;
    /// <summary>
    /// numPlayers is the seat count for the whole game; playersIn counts players with lives left
    /// and drops in Payup. Being static, both keep their values across scene loads.
    /// </summary>
    public static int playersIn;
	public static float screenWidth;
	public static float screenHeight;
	public static Vector2 cardSize;

	/// <summary>
	/// Set when a player who has been swapped with stays; it raises the computer keep threshold
	/// from 6 to 9 and is cleared whenever a round is dealt.
	/// </summary>
	static bool somebodyGotScrewed;
	/// <summary>
	/// Set by DealerTurn when the dealer has finished; NewRound and LoadGame wait on it and
	/// CheckCards clears it.
	/// </summary>
	static bool doneWithMoves;
	public static bool gameOver;
    /// <summary>
    /// Start reads this to choose between a fresh table and resuming the save file; GameOver and
    /// EndOfGame clear it.
    /// </summary>
    public static bool loadGame;
    /// <summary>
    /// PrepareForNewRound clears this before showing an interstitial and then waits for it to
    /// become true; this class never sets it to true.
    /// </summary>
    public static bool adShown;

    /// <summary>
    /// Keeps the dealer's replaced card sprite after a draw so PrepareForNewRound can destroy it.
    /// </summary>
    GameObject extraCleanup;
    /// <summary>
    /// Gap in world units between a seat's card and the screen edge.
    /// </summary>
    static float cardScreenOffset = 0.1f;
    /// <summary>
    /// Seconds one turn takes; human turns split it 0.875/0.125 around hiding the speech bubble.
    /// </summary>
    public static float turnTime = 1.0f;
	// Use this for initialization
	void Start () {
        
        // Buttons are found by name, so the scene must hold active objects named Option1, Option2
        // and SaveAndQuit.
        option1 = GameObject.Find("Option1").GetComponent<Button>();
        option2 = GameObject.Find("Option2").GetComponent<Button>();
        saveAndQuit = GameObject.Find("SaveAndQuit").GetComponent<Button>();

        adManager = adManagerPrefab.GetComponent<AdManagerScript>();

        RectTransform rectTransform = saveAndQuit.GetComponent<RectTransform>();
        float buffer = 5;
        // Puts the button's centre half its size plus 5 units from the origin, leaving it flush in
        // that corner with a small margin.
        saveAndQuit.transform.position = new Vector2((rectTransform.rect.width / 2) + buffer, (rectTransform.rect.height / 2) + buffer);

        saveAndQuit.onClick.AddListener(() => { SaveAndQuit(); });

        //adjust camera to screen size
        float width = Screen.width;
        // Narrow screens get a smaller orthographic size; a 1000-pixel-wide screen gives 20, so
        // the view is 40 world units tall.
        if (width < 1200) {
			cam.orthographicSize = width / 50;
		} 

		gameOver = false;
        turnCount = 0;

        playerOptions.SetActive(false);
        gameInfo.SetActive(false);
        
        //calculate up screen height and width based on camera size
        screenHeight = 2f * cam.orthographicSize;
		// The view height is twice the orthographic size and the width follows the aspect ratio;
		// seat placement reads both, so they must be set before SetupPlayers.
		screenWidth = screenHeight * cam.aspect;
		//calculate card size
		cardSize = cardSpritePrefab.GetComponent<Renderer>().bounds.size;

        // A new game builds the deck and seats before dealing; LoadGame builds its own seats from
        // the save.
        if (!loadGame) {
            SetupTable();
            SetupPlayers();
            StartCoroutine(NewRound(false));
        }
        else {
            StartCoroutine(LoadGame());
        }
    }

	//set up table with deck and how many players
    void SetupTable() {   
        // Takes the seat count from the selection screen and picks a random first dealer in
        // 0..numPlayers-1; players is only allocated here and filled by SetupPlayers.
        deck = new Deck();
        deck.shuffle();
        numPlayers = PlayersSelect.numPlayers;
        playersIn = numPlayers;
        dealer = UnityEngine.Random.Range(0, numPlayers);

        players = new Player[numPlayers];
    }

    //set up players on screen
    void SetupPlayers() {  
        // Human seat: bottom centre, with the card half a card height plus the offset above the
        // bottom edge.
        Vector2 playerPos = new Vector2(0, ( -screenHeight / 2) + (cardSize.y / 2) + cardScreenOffset);
        Player playerHuman = new Player(playerPos, 0, 0);
        players[0] = playerHuman;
        AddCoinsToScreen(playerHuman);

        // The three side counts plus the human always add up to numPlayers, so every array slot
        // gets a player.
        int[] sides = GetScreenLayout();
        //do left row
        int index = 1;
        int numLeft = sides[0];
        index = SetupScreenSide(numLeft, 1, true, index, -90, false);
        //do top row
        int numTop = sides[1];
        index = SetupScreenSide(numTop, -1, false, index, 180, false);

        //do right row
        int numRight = sides[2];
        // The right side counts down, so it starts at its highest seat; with 7 players the left
        // gets 1-2, the top 3-4, and the right starts at 6, putting 6 lower and 5 higher.
        index += numRight - 1;
        SetupScreenSide(numRight, -1, true, index, 90, true);
    }
    //setup a side of the screen
    // multiplier is where to set it on the screen
    // horizontal is if normalized on width or height of screen
    // angle is angle of cards
    // index is index of starting player
    // right is to count down
    int SetupScreenSide(int count, int multiplier, bool horizontal, int playerIndex, float angle,  bool right) {
        float buffer = 1;
        float total = horizontal ? screenHeight - buffer : screenWidth - buffer;
        // Spreads count seats evenly along one edge, minus a 1-unit margin; with total 9 and count
        // 2 the spacing is 3 and the seats sit at -1.5 and 1.5.
        float spacing = total / (count + 1);
        for (int i = 0; i < count; i++) {
            float pos = (((i + 1) * spacing) - total / 2);
            Vector2 position;
            if (horizontal) {
                // Multiplier 1 puts the seat on the left edge and -1 on the right; the card's
                // height sets the inset because side cards are turned 90 degrees.
                position = new Vector2((screenWidth / 2) * multiplier * -1 + (cardSize.y / 2) * multiplier + cardScreenOffset * multiplier, pos);
            }
            else {
                // Only multiplier -1 is passed here, which places the row along the top edge.
                position = new Vector2(pos, (screenHeight / 2) * multiplier * -1 + (cardSize.y / 2) * multiplier + cardScreenOffset * multiplier);
            }
            Player player = new Player(position, angle, playerIndex);
            players[playerIndex] = player;
            AddCoinsToScreen(player);
            if (right) {
                playerIndex--;
            }
            else {
                playerIndex++;
            }
        }

        // Returns the seat index after the last one placed, so the next side carries on numbering
        // from there.
        return playerIndex;
    }

    //get the layout of the tables depending on number of players
    int[] GetScreenLayout() {
        // Seat counts for the left, top and right sides, summing to numPlayers - 1 because the
        // human takes the bottom; 8 gives 2+3+2. Any other count, 12 included, gets 4, 3, 4.
        switch (numPlayers) {
            case 4:
                return new int[] { 1, 1, 1 };
            case 5:
                return new int[] { 1, 2, 1 };
            case 6:
                return new int[] { 2, 1, 2 };
            case 7:
                return new int[] { 2, 2, 2 };
            case 8:
                return new int[] { 2, 3, 2 };
            case 9:
                return new int[] { 3, 2, 3 };
            case 10:
                return new int[] { 3, 3, 3 };
            case 11:
                return new int[] { 3, 4, 3 };
            //12
            default:
                return new int[] { 4, 3, 4 };
        }
    }

    //add coins to a player on screen
    void AddCoinsToScreen(Player player) {
        // Three coins, one per life; coins[i] stands for life i+1, which Payup and LoadGame rely
        // on when destroying coins[lives - 1].
        for (int i = 0; i < 3; i++) {
            Vector2 position = player.coinPositions[i];
            GameObject coin = Instantiate(coinSpritePrefab, position, Quaternion.identity);
            // Integer overload, so the angle is a whole number from 0 to 359 degrees.
            float rand = UnityEngine.Random.Range(0, 360);
            coin.transform.rotation = Quaternion.Euler(new Vector3(0, 0, rand));

            player.coins[i] = coin;
        }
    }

    //a new round
    IEnumerator NewRound(bool continued) {
        Player currentPlayer;
        int limit;
        // continued is true only when resuming a save, which skips dealing and starts the turns at
        // seat 0.
        if (!continued) {
            somebodyGotScrewed = false;
            //move deck to dealer
            StartCoroutine(MoveDeck());
            // MoveDeck runs up to its first yield at once, so dealer already points at a seat
            // still in before dealing; the wait lets the deck animation finish.
            yield return new WaitForSeconds(DeckScript.movementTime + 0.4F);

            //deal cards
            float movementTime = 0.6f;
            StartCoroutine(DealCards(movementTime));
            // Covers DealCards' 0.25 s per card plus the last card's flight; with 4 players in,
            // 0.25*5+0.6 = 1.85 s against 1.6 s needed.
            yield return new WaitForSeconds((0.25f * (playersIn + 1)) + movementTime);

            //check for kings
            StartCoroutine(CheckForKings());
            yield return new WaitForSeconds(1.0f);

            // Turns start after the dealer and run playersIn - 1 times, stopping before the
            // dealer, who acts in DealerTurn.
            currentPlayer = NextPlayer(dealer);
            limit = playersIn - 1;
        }
        else {
            currentPlayer = players[0];
            // Players still in from seat 0 up to the dealer take their turns.
            limit = players.Take(dealer).Count(p => !p.isOut);
        }
        for (int i = 0; i < limit; i++) {
            // Every seat above 0 is a computer and gets a fixed turnTime.
            if (currentPlayer.index > 0) {
                StartCoroutine(ComputerTurn(currentPlayer));
                yield return new WaitForSeconds(turnTime);
            }
            else {
                //show options for human player, pass or swap
                Player nextPlayer = NextPlayer(0);
                // The listener captures path, so the bubble shows "swap" only when Option1 was
                // pressed.
                string path = "thumbsup";
                //setup buttons for human choices
                if (!currentPlayer.hasKing && !nextPlayer.hasKing) {
                    option1.GetComponentInChildren<Text>().text = "Swap";
                    option2.GetComponentInChildren<Text>().text = "Stay";
                    option1.onClick.AddListener(() => {
                        SwapCards(nextPlayer, currentPlayer);
                        buttonClicked = true;
                        path = "swap";
                    });
                    option2.onClick.AddListener(() => {
                        // Staying after being swapped with sets the flag that raises the threshold
                        // the computer players use.
                        if (currentPlayer.previousCardValue > -1) {
                            somebodyGotScrewed = true;
                        }
                        buttonClicked = true;
                    });

                    playerOptions.SetActive(true);
                    //wait until chosen
                    yield return new WaitUntil(() => buttonClicked);

                    // Listeners are removed after each choice so old closures do not fire on later
                    // turns.
                    option1.onClick.RemoveAllListeners();
                    option2.onClick.RemoveAllListeners();
                    playerOptions.SetActive(false);
                    buttonClicked = false;
                }
                //a king is involved so only pass
                else {
                    playerOptions.SetActive(true);
                    option2.GetComponentInChildren<Text>().text = "Stay";
                    // The reference is taken while the button is still active, because
                    // GameObject.Find only finds active objects and the button must be turned back
                    // on.
                    GameObject option1Button = GameObject.Find("Option1");
                    option2.onClick.AddListener(() => {
                        if (currentPlayer.previousCardValue > -1) {
                            somebodyGotScrewed = true;
                        }
                        buttonClicked = true;
                    });

                    option1Button.SetActive(false);
                    //wait until chosen
                    yield return new WaitUntil(() => buttonClicked);

                    option2.onClick.RemoveAllListeners();
                    option1Button.SetActive(true);
                    playerOptions.SetActive(false);
                    buttonClicked = false;
                }
                currentPlayer.AddOn(path);
                //wait in between
                yield return new WaitForSeconds(turnTime * 0.875f);
                currentPlayer.bubble.SetActive(false);
                yield return new WaitForSeconds(turnTime * 0.125f);
            }
            currentPlayer = NextPlayer(currentPlayer.index);
        }

        //dealer's turn
        StartCoroutine(DealerTurn());
        //wait until dealer is done
        yield return new WaitUntil(() => doneWithMoves);

        //check cards
        StartCoroutine(CheckCards());
    }

    //move deck to dealer
    IEnumerator MoveDeck() {
        Player currentDealer = players[dealer];
        // A dealer who is out passes the deck on to the next seat; the seat chosen is written back
        // to dealer.
        while (currentDealer.isOut) {
            currentDealer = players[Next(currentDealer.index)];
        }
        dealer = currentDealer.index;
        DeckScript ds = deckPrefab.GetComponent<DeckScript>();
        yield return new WaitForSeconds(0.05f);
        ds.MoveTo(currentDealer.deckSlot, currentDealer.rotation);
    }

    //deal cards counter-clockwise
    IEnumerator DealCards(float movementTime) {
        Player currentDealer = players[dealer];
        // One card per player still in, starting after the dealer so the dealer gets the last;
        // each sprite appears at the deck turned to the dealer's angle, then flies to its seat.
        Player playerDealtCard = NextPlayer(currentDealer.index);
        for (int i = 0; i < playersIn; i++) {
            if (!playerDealtCard.isOut) {
                Card draw = deck.draw();
                //make prefab
                GameObject cardSprite = Instantiate(cardSpritePrefab, deckPrefab.transform.position, Quaternion.identity);
                cardSprite.transform.rotation = Quaternion.Euler(0, 0, currentDealer.rotation);
                CardScript cs = cardSprite.GetComponent<CardScript>();
                cs.SetCard(draw);
                // From here the player owns the sprite, and PrepareForNewRound destroys it through
                // player.cardSprite.
                playerDealtCard.setCard(draw, cardSprite);
                yield return new WaitForSeconds(0.25f);
                cs.MoveTo(movementTime, playerDealtCard.position, playerDealtCard.rotation);
                playerDealtCard = NextPlayer(playerDealtCard.index);
            }
        }
    }

    //check for kings
    IEnumerator CheckForKings() {
        // Turns face up every king and the human's own card; other computer cards stay hidden
        // until CheckCards.
        for (int i = 0; i < numPlayers; i++) {
            Player player = players[i];
            if (!player.isOut) {
                if (player.hasKing && !player.isOut) {
                    CardScript cs = player.cardSprite.GetComponent<CardScript>();
                    yield return new WaitForSeconds(0.1f);
                    cs.Flip();
                }
                //always show the human's card
                else if (player.index == 0) {
                    player.cardSprite.GetComponent<CardScript>().Flip();
                }
            }
        }
    }

    /// <summary>
    /// Computer strategy: stay when the next player holds a king, when its own card is below the
    /// threshold or is a king, or when a swap left it a lower card than before; otherwise swap.
    /// With threshold 6, a 7 never swapped with is swapped, while a 7 that replaced a 9 is kept and
    /// sets somebodyGotScrewed.
    /// </summary>
    IEnumerator ComputerTurn(Player player) {
        Player nextPlayer = NextPlayer(player.index);
        // Threshold is 9 after someone stayed following a swap, else 6; cards below it are kept.
        int threshold = somebodyGotScrewed ? 9 : 6;
        //other player has king, always pass
        if (nextPlayer.hasKing) {
            // The frown marks a card above 5 that the player must keep because the next card is a
            // king.
            string path = (player.card.val > 5 && !player.hasKing) ? "frown" : "thumbsup";
            player.AddOn(path);
            yield return new WaitForSeconds(turnTime * 0.875f);
            player.bubble.SetActive(false);
        }
        //card is low or has king, always pass
        else if (player.card.val < threshold || player.hasKing) {
            player.AddOn("thumbsup");
            yield return new WaitForSeconds(turnTime * 0.875f);
            player.bubble.SetActive(false);
        }
        else if (player.previousCardValue > -1) {
            //stay and mark gotScrewed for next player
            if (player.previousCardValue > player.card.val) {
                player.AddOn("thumbsup");
                somebodyGotScrewed = true;
                yield return new WaitForSeconds(turnTime * 0.875f);
                player.bubble.SetActive(false);
            }
            else {
                SwapCards(nextPlayer, player);
                player.AddOn("swap");
                yield return new WaitForSeconds(turnTime * 0.875f);
                player.bubble.SetActive(false);
            }
        }
        else {
            SwapCards(nextPlayer, player);
            player.AddOn("swap");
            yield return new WaitForSeconds(turnTime * 0.875f);
            player.bubble.SetActive(false);
        }
    }

    //dealer's turn
    IEnumerator DealerTurn() {

        // The dealer's card is shown before the dealer chooses.
        Player dealerPlayer = players[dealer];
        CardScript dealerCard = dealerPlayer.cardSprite.GetComponent<CardScript>();
        if (!dealerCard.isFlipped) {
            dealerCard.Flip();
        }
        yield return new WaitForSeconds(1.0f);

        //human turn choose draw or pass
        if (dealerPlayer.index == 0) {
            string path = "thumbsup";
            playerOptions.SetActive(true);
            GameObject option1Button = GameObject.Find("Option1");
            option2.GetComponentInChildren<Text>().text = "Stay";
            if (!dealerPlayer.hasKing) {
                option1.GetComponentInChildren<Text>().text = "Draw";
            }
            //human has king, hide draw option
            else {
                option1Button.SetActive(false);
            }

            option1.onClick.AddListener(() => {
                StartCoroutine(DealerDraw(dealerPlayer));
                path = "draw";
                buttonClicked = true;
            });

            option2.onClick.AddListener(() => {
                buttonClicked = true;
            });

            //wait until chosen
            yield return new WaitUntil(() => buttonClicked);

            //close player options
            option1.onClick.RemoveAllListeners();
            option2.onClick.RemoveAllListeners();
            if (dealerPlayer.hasKing) {
                option1Button.SetActive(true);
            }
            playerOptions.SetActive(false);
            buttonClicked = false;
            dealerPlayer.AddOn(path);
            yield return new WaitForSeconds(turnTime * 0.875f);
            dealerPlayer.bubble.SetActive(false);

            yield return new WaitForSeconds(turnTime * 0.875f);
            // Set last, which releases the waiting NewRound or LoadGame into CheckCards.
            doneWithMoves = true;
        }
        //computer player turn
        else {
            int threshold = somebodyGotScrewed ? 9 : 6;
            string path = "draw";
            // The computer dealer keeps a card below the threshold, a king, or a card lower than
            // the one it held before a swap, and draws in every other case.
            if (dealerPlayer.card.val < threshold || dealerPlayer.hasKing || dealerPlayer.card.val < dealerPlayer.previousCardValue) {
                path = "thumbsup";
            }
            //go ahead and draw
            else {
                StartCoroutine(DealerDraw(dealerPlayer));
            }

            dealerPlayer.AddOn(path);
            yield return new WaitForSeconds(turnTime * 0.875f);
            dealerPlayer.bubble.SetActive(false);
            yield return new WaitForSeconds(turnTime * 0.875f);
            doneWithMoves = true;
        } 
    }

    IEnumerator DealerDraw(Player dealerPlayer) {
        // Replaces the dealer's card with the top card of the deck; the old sprite stays in
        // extraCleanup while the new one, drawn above it by sortingOrder 1000, moves over it face
        // up.
        Card top = deck.draw();
        //keep old prefab for cleanup
        extraCleanup = dealerPlayer.cardSprite;
        GameObject cardSprite = Instantiate(cardSpritePrefab, deckPrefab.transform.position, Quaternion.identity);
        cardSprite.GetComponent<SpriteRenderer>().sortingOrder = 1000;
        //create new prefab on card slot
        dealerPlayer.cardSprite = cardSprite;
        yield return new WaitForSeconds(0.1f);
        CardScript cs = cardSprite.GetComponent<CardScript>();
        cs.SetCard(top);
        float moveTime = 0.3f;
        cs.MoveTo(moveTime, dealerPlayer.position, dealerPlayer.rotation);
        cs.Flip();
        // previousCardValue is read from the old card before card is overwritten.
        dealerPlayer.previousCardValue = dealerPlayer.card.val;
        dealerPlayer.card = top;
    }

    IEnumerator CheckCards() {
        // Cleared here so the next DealerTurn wait blocks again.
        doneWithMoves = false;
        //start with person after dealer
        Player nextPlayer = NextPlayer(dealer);
        // Reveals each card still in and collects every player tied at the highest value below 12,
        // so a king never loses; values 3, 7, 7, 12 give maxVal 7, two losers and "8's Pay".
        int maxVal = -1;
        ArrayList losers = new ArrayList();
        for (int i = 0; i < playersIn; i++) {
            CardScript cs = nextPlayer.cardSprite.GetComponent<CardScript>();
            if (!cs.isFlipped) {
                cs.Flip();
            }
            if (nextPlayer.card.val >= maxVal && nextPlayer.card.val < 12) {
                if (nextPlayer.card.val > maxVal) {
                    losers.Clear();
                    losers.Add(nextPlayer);
                    maxVal = nextPlayer.card.val;
                }
                else {
                    losers.Add(nextPlayer);
                }
            }
            nextPlayer = NextPlayer(nextPlayer.index);
            yield return new WaitForSeconds(0.2f);
        }

        // Once the human is out, GameOver's text stays up while the other players keep playing.
        if (!gameOver) {
            string loser = LoserString(maxVal);
            gameInfo.SetActive(true);
            Text readout = gameInfo.GetComponentInChildren<Text>();
            readout.text = loser;
        }
        yield return new WaitForSeconds(1.0f);

        StartCoroutine(Payup(losers));
    }

    //take money from losers
    //if lives < 1 then remove
    IEnumerator Payup(ArrayList losers) {
        bool humanGoesOut = false;
        for (int i = 0; i < losers.Count; i++) {
            Player loser = (Player)losers[i];
            // coins[lives - 1] is the top remaining coin; the guard keeps the index from reaching
            // -1.
            if (loser.lives > 0) {
                Destroy(loser.coins[loser.lives - 1]);
            }
            loser.lives--;
            // At zero lives a player leaves play and playersIn drops; PrepareForNewRound ends the
            // game once one player or none is left.
            loser.isOut = (loser.lives <= 0);
            if (loser.isOut) {
                if (loser.index == 0) {
                    humanGoesOut = true;
                }
                playersIn--;
                StartCoroutine(PlayerGoesOut(loser));
            }
            yield return new WaitForSeconds(0.2f);
        }
        
        yield return new WaitForSeconds(1.0f);
        // The human going out leads to GameOver; otherwise the table moves on to the next round.
        if (!humanGoesOut) {
            StartCoroutine(PrepareForNewRound());
        }
        else {
            StartCoroutine(GameOver());
        }
    }

    IEnumerator PlayerGoesOut(Player loser) {
        // Destroys the current add-on, shows "x", then hides the bubble after 1.2 s.
        Destroy(loser.addOn);
        loser.AddOn("x");
        yield return new WaitForSeconds(1.2f);
        loser.bubble.SetActive(false);
    }

	//prepare for a new round
	IEnumerator PrepareForNewRound() {
        //clean up
        for (int i = 0; i < numPlayers; i++) {
            Player player = players[i];
            // Every seat, including those already out, is cleared and Reset.
            Destroy(player.cardSprite);
            Destroy(player.addOn);
            player.Reset();
        }
        Destroy(extraCleanup);
        extraCleanup = null;

        gameInfo.SetActive(false);
        yield return new WaitForSeconds(0.2f);

        //update the deck
        if (deck.Count() < numPlayers + 1) {
			deck = new Deck();
			deck.shuffle();
            dealer = Next(dealer);
        }
		
        if (playersIn > 1) {
            //show an ad every other round
            turnCount++;
            // turnCount counts finished rounds; every second one shows an interstitial and waits
            // for adShown before dealing.
            if (turnCount % 2 == 0) {
                adShown = false;
                adManager.ShowInterstitial();
                yield return new WaitUntil(() => adShown);
                StartCoroutine(NewRound(false));
            }
            else {
                StartCoroutine(NewRound(false));
            }
        }
        //end of game, show winner
        else { 
            // One player or none is left.
            StartCoroutine(EndOfGame());
        }
	}

    IEnumerator GameOver() {
        // gameOver suppresses the loser text from here on, and the save file is deleted so this
        // game cannot be loaded again.
        gameOver = true;
        loadGame = false;
        DeleteSavedData();
        try {
            File.Delete(Application.persistentDataPath + "/gameInfo.dat");
        }
        catch (Exception e) {
            Debug.LogException(e);
        }

        gameInfo.SetActive(true);
        Text readout = gameInfo.GetComponentInChildren<Text>();
        readout.transform.position = new Vector2(Screen.width * 0.50f, Screen.height * 0.60f);
        readout.text = "Game Over";

        yield return new WaitForSeconds(1.0f);

        playerOptions.SetActive(true);
        option1.GetComponentInChildren<Text>().text = "Play Again";
        option2.GetComponentInChildren<Text>().text = "Quit";
        // SaveAndQuit is hidden so the finished game cannot be saved.
        GameObject.Find("SaveAndQuit").SetActive(false);

        option1.onClick.AddListener(() => {
            SceneManager.LoadScene(SceneManager.GetActiveScene().name);
        });

        option2.onClick.AddListener(() => {
            SceneManager.LoadScene("MenuScene");
        });

        // Play goes on among the remaining computer players while Play Again and Quit stay
        // available.
        yield return new WaitForSeconds(3.0f);
        StartCoroutine(PrepareForNewRound());
    }

	//game over - last player in wins
	IEnumerator EndOfGame() {
        // FindWinner returns the lowest seat still in, or null when none is; seat numbers are
        // shown starting at 1.
        Player winner = FindWinner();
        playerOptions.SetActive(false);
        gameInfo.SetActive(true);
        if (winner != null) {
            gameInfo.GetComponentInChildren<Text>().text = "Player " + (winner.index + 1).ToString() + " wins!";
        }
        else {
            gameInfo.GetComponentInChildren<Text>().text = "No one wins!";
        }

        yield return new WaitForSeconds(3.0f);
        // With loadGame false, the reloaded scene sets up a fresh table instead of resuming.
        loadGame = false;
        DeleteSavedData();
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }

    //swap the cards between players and update
    void SwapCards(Player next, Player previous) {
        // Both players record the value they held before the swap; the turn logic reads it to tell
        // that a player was swapped with.
        next.previousCardValue = next.card.val;
        previous.previousCardValue = previous.card.val;

        //get card sprites and move them
        CardScript cs1 = next.cardSprite.GetComponent<CardScript>();
        CardScript cs2 = previous.cardSprite.GetComponent<CardScript>();
        cs1.MoveTo(0.3f, previous.position, previous.rotation);
        cs2.MoveTo(0.3f, next.position, next.rotation);

        //swap cards
        Card temp = next.card;
        next.card = previous.card;
        previous.card = temp;

        //if one of them is human, flip new card
        if (next.index == 0 || previous.index == 0) {
            next.cardSprite.GetComponent<CardScript>().Flip();
            previous.cardSprite.GetComponent<CardScript>().Flip();
        }

        // Sprites are swapped last so each player's cardSprite belongs to the card it now holds
        // and has just moved to.
        GameObject temp2 = next.cardSprite;
        next.cardSprite = previous.cardSprite;
        previous.cardSprite = temp2;
    }

    //get next player that is still in
    Player NextPlayer(int playerIndex) {
        // Walks forward from playerIndex, wrapping round, to the first seat not out, and returns
        // null after numPlayers out seats in a row; with 4 seats and seat 0 out, NextPlayer(3)
        // returns seat 1.
        Player player = players[Next(playerIndex)];
        //count players that are out
        int count = 0;
        while (player.isOut) {
			player = players[Next(player.index)];
            count++;
            //everyone is out, game over
            if (count >= numPlayers) {
                return null;
            }
        }
        return player;
    }

    Player FindWinner() {
        for (int i = 0; i < numPlayers; i++) {
            Player player = players[i];
            if (!player.isOut) {
                return player;
            }
        }
        return null;
    }

    //get index of next player
    int Next(int i) {
        // Seat after i, wrapping the last seat to 0.
        if (i >= numPlayers - 1) {
            return 0;
        }
        return i + 1;
    }

    //get index of previous player
	int Previous(int i) {
        // Seat before i, wrapping 0 to the last seat.
        if (i <= 0) {
            return numPlayers - 1;
        }
        return i - 1;
    }

    //who loses the hand depending on max value
    string LoserString(int maxVal) {

        // Card values start at 0: 0 shows as A, 10 as J, 11 as Q and the rest as value + 1, so 6
        // reads "7's Pay"; -1 means no card below 12 was found.
        switch (maxVal) {
            case -1:
                return "None Pay!!";
            case 0:
                return "A's Pay";
            case 10:
                return "J's Pay";
            case 11:
                return "Q's Pay";
            default:
                return (maxVal + 1).ToString() + "'s Pay";
        }
    }

    void SaveAndQuit() {
        // Saves each seat's lives and card, the remaining deck, dealer, the swap flag and
        // turnCount, then goes to the menu; File.Create replaces any earlier save.
        BinaryFormatter formatter = new BinaryFormatter();
        FileStream file = File.Create(Application.persistentDataPath + "/gameInfo.dat");
        int[] lives = new int[numPlayers];
        Card[] playerCards = new Card[numPlayers];
        Card[] deckCards = deck.GetCards();
        for (int i = 0; i < numPlayers; i++) {
            lives[i] = players[i].lives;
            playerCards[i] = players[i].card;
        }

        //make gamedata object with values
        GameData data = new GameData();
        data.dealer = dealer;
        data.lives = lives;
        data.playerCards = playerCards;
        data.deck = deckCards;
        data.gotScrewed = somebodyGotScrewed;
        data.turnCount = turnCount;

        formatter.Serialize(file, data);
        file.Close();

        SceneManager.LoadScene("MenuScene");
    }

    GameData Load() {

        // Returns null when no save file exists; the using block closes the stream after reading.
        if (File.Exists(Application.persistentDataPath + "/gameInfo.dat")) {
            BinaryFormatter formatter = new BinaryFormatter();
            using (FileStream file = File.Open(Application.persistentDataPath + "/gameInfo.dat", FileMode.Open)) {
                return (GameData)formatter.Deserialize(file);
            }
        }
        return null;
    }

    IEnumerator LoadGame() {
        GameData data = Load();

        deck = new Deck();
        deck.SetCards(data.deck);
        dealer = data.dealer;
        somebodyGotScrewed = data.gotScrewed;
        // numPlayers must come from the save before SetupPlayers, which uses it for the layout and
        // seat positions.
        numPlayers = data.playerCards.Length;
        turnCount = data.turnCount;

        players = new Player[numPlayers];
        playersIn = numPlayers;

        SetupPlayers();

        //set player variables from loaded data
        for (int i = 0; i < numPlayers; i++) {
            Player player = players[i];
            // isOut and hasKing are rebuilt from lives and card value rather than read from the
            // save.
            player.lives = data.lives[i];
            player.isOut = (player.lives <= 0);
            if (player.isOut) {
                playersIn--;
            }
            else {
                // Only players still in get a card sprite, created straight at the seat with no
                // deal animation.
                GameObject cardObject = Instantiate(cardSpritePrefab, player.position, Quaternion.Euler(0, 0, player.rotation));
                CardScript cs = cardObject.GetComponent<CardScript>();
                player.setCard(data.playerCards[i], cardObject);
                cs.SetCard(player.card);
                player.hasKing = (player.card.val >= 12);
                if (player.hasKing || player.index == 0) {
                    cs.Flip();
                }
            }
            //destroy coins if they are gone
            for (int j = 3; j > player.lives; j--) {
                Destroy(player.coins[j - 1]);
            }
        }

        //move deck
        StartCoroutine(MoveDeck());

        // MoveDeck has already moved dealer past any seat that is out; a human dealer goes
        // straight to the dealer's turn, otherwise NewRound(true) resumes play at seat 0.
        if (dealer == 0) {
            StartCoroutine(DealerTurn());
            //wait until dealer is done
            yield return new WaitUntil(() => doneWithMoves);

            //check cards
            StartCoroutine(CheckCards());
        }
        else {
            StartCoroutine(NewRound(true));
        }
    }

    void DeleteSavedData() {
        // A failed delete is logged, not thrown.
        try {
            File.Delete(Application.persistentDataPath + "/gameInfo.dat");
        }
        catch (Exception e) {
            Debug.LogException(e);
        }
    }
}
