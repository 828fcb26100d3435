/*
 * Places the world map, main menu, stage select, in-game frame and overlay text at fixed world
 * positions chosen by the device's screen aspect ratio. PlaceUIElementsBasedOnAR compares
 * deviceScreenAR with six ratio constants and runs one hard-coded block of transform writes for
 * the first match. Every block touches the same set of transforms, and most values are shared; the
 * ratios differ mainly in background scale, menu column x, arrow spacing, pause and resume
 * buttons, in-game frame scale and the y of the three overlay texts. After the chosen block, it
 * records the current local scale of two buttons as their default scale.
 */
using UnityEngine;

public partial class LoopHandler : MonoBehaviour {

    // UI ELEMENT POSITIONS: CHANGES DEPENDENT ON AR
    private void PlaceUIElementsBasedOnAR()
    {
        // The branches are tested in order with exact equality, so only the first constant equal
        // to deviceScreenAR applies. If none matches, no element moves and each keeps the
        // transform it already had, but the default-scale capture at the end still runs. Each
        // block sets the same transforms, so a new element must be added to all six blocks or it
        // stays unplaced on the ratios that lack it.
        if (deviceScreenAR == SCREEN_AR_3_2)
        {
            // WORLD MAP
            eWorldStarsCollectedRenderer.transform.position = new Vector3(-0.50f, -13.13f, 0.0f);
            // The padlock sits at (0, -11.50), the same spot the world snap button gets below, so
            // the two overlap exactly; the arrows share that y.
            eWorldPadlockRenderer.transform.position = new Vector3(0.0f, -11.50f, 0.0f);
            // The sum 0.05 + -0.02 gives y 0.03, the same y the 5:3, 5:3 B, 16:9 and 16:10 blocks
            // reach with 0.05 - 0.02; only 4:3 uses another height. The z of 0.15 puts both
            // backgrounds at a different depth from the UI, which is placed at z 0.
            bgMain01Renderer.transform.position = new Vector3(0.0f, 0.05f + -0.02f, 0.15f);
            // Both backgrounds use scale 24 here and in four other blocks; only 4:3 uses 29.
            bgMain01Renderer.transform.localScale = new Vector3(24.0f, 24.0f, 1.0f);
            // The second background is at y -6.00 in every block, so only the first one's height
            // and scale vary with the ratio.
            bgMain02Renderer.transform.position = new Vector3(0.0f, -6.00f, 0.15f);
            bgMain02Renderer.transform.localScale = new Vector3(24.0f, 24.0f, 1.0f);

            // MAIN MENU
            buttonStartTransform.position = new Vector3(1.35f, -6.75f, 0.0f);
            // The right-hand menu column runs quit at -6.05, start at -6.75, more games at -7.35
            // and options at -8.05, all at x 1.35 here. Purchase sits left of that column at
            // (-0.15, -7.15), between the start and more-games rows.
            buttonPurchaseTransform.position = new Vector3(-0.15f, -7.15f, 0.0f);
            buttonMoreGamesTransform.position = new Vector3(1.35f, -7.35f, 0.0f);
            buttonOptionsTransform.position = new Vector3(1.35f, -8.05f, 0.0f);
            // The two social buttons sit left of the column at x -0.60 and 0.15, on nearly the
            // options row (-8.07 against -8.05).
            buttonSocialCometTransform.position = new Vector3(-0.60f, -8.07f, 0.0f);
            buttonSocialGamingTransform.position = new Vector3(0.15f, -8.05f, 0.0f);
            buttonQuitTransform.position = new Vector3(1.35f, -6.05f, 0.0f);

            // MAIN MENU BACK
            buttonBack1Transform.position = new Vector3(0.0f, -14.05f, 0.0f);

            // LEVEL MENU BACK
            buttonBack2Transform.position = new Vector3(0.0f, -20.05f, 0.0f);

            // OPTIONS MENU BACK
            buttonBack3Transform.position = new Vector3(6.0f, -8.05f, 0.0f);

            // PLACE WORLD NAV UI
            buttonWorldSnapTransform.position = new Vector3(0.0f, -11.50f, 0.0f);
            // The arrows are mirrored around the snap button at x 0: ±1.4 here and in 4:3,
            // narrowing to ±1.35, ±1.32 and ±1.25 in the 5:3, 5:3 B and 16:9 blocks, with ±1.375
            // for 16:10.
            buttonArrowRXTransform.position = new Vector3(1.4f, -11.50f, 0.0f);
            buttonArrowLXTransform.position = new Vector3(-1.4f, -11.50f, 0.0f);

            // Stage buttons form a two-column grid at x ±0.75 with rows from -16.25 to -19.25 in
            // steps of 1.0: stages 01–04 go down the left column, 05–08 down the right. The grid
            // is identical in every block; the level menu back button at -20.05 sits 0.8 below its
            // bottom row.
            buttonStage01Transform.position = new Vector3(-0.75f, -16.25f, 0.0f);
            buttonStage02Transform.position = new Vector3(-0.75f, -17.25f, 0.0f);
            buttonStage03Transform.position = new Vector3(-0.75f, -18.25f, 0.0f);
            buttonStage04Transform.position = new Vector3(-0.75f, -19.25f, 0.0f);
            buttonStage05Transform.position = new Vector3(0.75f, -16.25f, 0.0f);
            buttonStage06Transform.position = new Vector3(0.75f, -17.25f, 0.0f);
            buttonStage07Transform.position = new Vector3(0.75f, -18.25f, 0.0f);
            buttonStage08Transform.position = new Vector3(0.75f, -19.25f, 0.0f);

            // UI TEXT
            textWorldName.transform.position = new Vector3(0.0f, -9.9f, 0.0f);
            // The world number at -9.5 is placed 0.4 above the world name at -9.9.
            textWorldNumber.transform.position = new Vector3(0.0f, -9.5f, 0.0f);
            // The star count at (0.3, -13.20) sits 0.8 to the right of the star icon at (-0.50,
            // -13.13).
            textWorldStarsCollected.transform.position = new Vector3(0.3f, -13.20f, 0.0f);
            // The stages heading at -15.5 is 0.75 above the top grid row at -16.25.
            textStages.transform.position = new Vector3(0.0f, -15.5f, 0.0f);

            // Each stage label copies its button's position as just set, so these lines must stay
            // after the button writes; moved earlier, they would take whatever position the
            // buttons had before this call. A change to the grid values moves the labels with it.
            textStageNumber01.transform.position = buttonStage01Transform.position;
            textStageNumber02.transform.position = buttonStage02Transform.position;
            textStageNumber03.transform.position = buttonStage03Transform.position;
            textStageNumber04.transform.position = buttonStage04Transform.position;
            textStageNumber05.transform.position = buttonStage05Transform.position;
            textStageNumber06.transform.position = buttonStage06Transform.position;
            textStageNumber07.transform.position = buttonStage07Transform.position;
            textStageNumber08.transform.position = buttonStage08Transform.position;

            // IN GAME
            eFrameInGameTransform.localScale = new Vector3(12.2f, 12.2f, 1.0f);

            // Pause and resume are the in-game buttons whose spots differ in each block; for 3:2,
            // pause is at (1.63, -15.40) and resume at y -19.59.
            buttonResume2Transform.position = new Vector3(0.0f, -19.59f, 0.0f);
            buttonPauseTransform.position = new Vector3(1.63f, -15.40f, 0.0f);

            // These three texts keep x 0.5 in every block, and their y stays within a few
            // thousandths of 0.68 to 0.705 across the ratios, a much smaller range than the world
            // positions above: here pause is at 0.69 and game over and stage clear at 0.685.
            textPause.transform.position = new Vector3(0.5f, 0.69f, 0.0f);
            textGameOver.transform.position = new Vector3(0.5f, 0.685f, 0.0f);
            textStageClear.transform.position = new Vector3(0.5f, 0.685f, 0.0f);

        }
        else if (deviceScreenAR == SCREEN_AR_4_3)
        {
            // WORLD MAP
            eWorldStarsCollectedRenderer.transform.position = new Vector3(-0.50f, -13.13f, 0.0f);
            // The world map icons match the 3:2 block; only the first background differs for 4:3.
            eWorldPadlockRenderer.transform.position = new Vector3(0.0f, -11.50f, 0.0f);
            // The first background goes to y 1.25 + 0.035 = 1.285, well above the 0.03 used by
            // every other block, and both backgrounds scale to 29 instead of 24.
            bgMain01Renderer.transform.position = new Vector3(0.0f, 1.25f + 0.035f, 0.15f);
            bgMain01Renderer.transform.localScale = new Vector3(29.0f, 29.0f, 1.0f);
            bgMain02Renderer.transform.position = new Vector3(0.0f, -6.00f, 0.15f);
            bgMain02Renderer.transform.localScale = new Vector3(29.0f, 29.0f, 1.0f);

            // MAIN MENU
            buttonStartTransform.position = new Vector3(1.35f, -6.75f, 0.0f);
            // 4:3 keeps the same menu column at x 1.35 as 3:2, with the left-hand buttons
            // unchanged.
            buttonPurchaseTransform.position = new Vector3(-0.15f, -7.15f, 0.0f);
            buttonMoreGamesTransform.position = new Vector3(1.35f, -7.35f, 0.0f);
            buttonOptionsTransform.position = new Vector3(1.35f, -8.05f, 0.0f);
            buttonSocialCometTransform.position = new Vector3(-0.60f, -8.07f, 0.0f);
            buttonSocialGamingTransform.position = new Vector3(0.15f, -8.05f, 0.0f);
            buttonQuitTransform.position = new Vector3(1.35f, -6.05f, 0.0f);

            // MAIN MENU BACK
            buttonBack1Transform.position = new Vector3(0.0f, -14.05f, 0.0f);

            // LEVEL MENU BACK
            buttonBack2Transform.position = new Vector3(0.0f, -20.05f, 0.0f);

            // OPTIONS MENU BACK
            buttonBack3Transform.position = new Vector3(6.0f, -8.05f, 0.0f);

            // PLACE WORLD NAV UI
            buttonWorldSnapTransform.position = new Vector3(0.0f, -11.50f, 0.0f);
            // Arrow spacing is ±1.4, the same as 3:2.
            buttonArrowRXTransform.position = new Vector3(1.4f, -11.50f, 0.0f);
            buttonArrowLXTransform.position = new Vector3(-1.4f, -11.50f, 0.0f);

            // The stage grid repeats the shared layout unchanged.
            buttonStage01Transform.position = new Vector3(-0.75f, -16.25f, 0.0f);
            buttonStage02Transform.position = new Vector3(-0.75f, -17.25f, 0.0f);
            buttonStage03Transform.position = new Vector3(-0.75f, -18.25f, 0.0f);
            buttonStage04Transform.position = new Vector3(-0.75f, -19.25f, 0.0f);
            buttonStage05Transform.position = new Vector3(0.75f, -16.25f, 0.0f);
            buttonStage06Transform.position = new Vector3(0.75f, -17.25f, 0.0f);
            buttonStage07Transform.position = new Vector3(0.75f, -18.25f, 0.0f);
            buttonStage08Transform.position = new Vector3(0.75f, -19.25f, 0.0f);

            // UI TEXT
            textWorldName.transform.position = new Vector3(0.0f, -9.9f, 0.0f);
            textWorldNumber.transform.position = new Vector3(0.0f, -9.5f, 0.0f);
            textWorldStarsCollected.transform.position = new Vector3(0.3f, -13.20f, 0.0f);
            textStages.transform.position = new Vector3(0.0f, -15.5f, 0.0f);

            // As in every block, labels follow their buttons, so these copies must come after the
            // grid writes.
            textStageNumber01.transform.position = buttonStage01Transform.position;
            textStageNumber02.transform.position = buttonStage02Transform.position;
            textStageNumber03.transform.position = buttonStage03Transform.position;
            textStageNumber04.transform.position = buttonStage04Transform.position;
            textStageNumber05.transform.position = buttonStage05Transform.position;
            textStageNumber06.transform.position = buttonStage06Transform.position;
            textStageNumber07.transform.position = buttonStage07Transform.position;
            textStageNumber08.transform.position = buttonStage08Transform.position;

            // IN GAME
            eFrameInGameTransform.localScale = new Vector3(13.2f, 13.2f, 1.0f);

            // Resume stays at -19.59 as in 3:2, while pause moves right and down to (1.81,
            // -15.47); the frame scale of 13.2 above is the only value other than 12.2 among the
            // six blocks.
            buttonResume2Transform.position = new Vector3(0.0f, -19.59f, 0.0f);
            buttonPauseTransform.position = new Vector3(1.81f, -15.47f, 0.0f);

            // Pause and stage clear resolve to 0.70 + 0.005 = 0.705, half a hundredth above game
            // over at 0.70.
            textPause.transform.position = new Vector3(0.5f, 0.70f + 0.005f, 0.0f);
            textGameOver.transform.position = new Vector3(0.5f, 0.70f, 0.0f);
            textStageClear.transform.position = new Vector3(0.5f, 0.70f + 0.005f, 0.0f);
        }
        else if (deviceScreenAR == SCREEN_AR_5_3)
        {
            // WORLD MAP
            eWorldStarsCollectedRenderer.transform.position = new Vector3(-0.50f, -13.13f, 0.0f);
            // From 5:3 on, the world map block is the shared one: background at y 0.03 and scale
            // 24, with icons unchanged.
            eWorldPadlockRenderer.transform.position = new Vector3(0.0f, -11.50f, 0.0f);
            // Written as 0.05 - 0.02, this gives the same 0.03 as the 3:2 block's 0.05 + -0.02.
            bgMain01Renderer.transform.position = new Vector3(0.0f, 0.05f - 0.02f, 0.15f);
            bgMain01Renderer.transform.localScale = new Vector3(24.0f, 24.0f, 1.0f);
            bgMain02Renderer.transform.position = new Vector3(0.0f, -6.00f, 0.15f);
            bgMain02Renderer.transform.localScale = new Vector3(24.0f, 24.0f, 1.0f);

            // MAIN MENU
            buttonStartTransform.position = new Vector3(1.10f, -6.75f, 0.0f);
            // The right-hand column moves from x 1.35 to 1.10, 0.25 further left; purchase and the
            // social buttons keep their 3:2 and 4:3 spots. The other three blocks that follow use
            // this 1.10 column as well.
            buttonPurchaseTransform.position = new Vector3(-0.15f, -7.15f, 0.0f);
            buttonMoreGamesTransform.position = new Vector3(1.10f, -7.35f, 0.0f);
            buttonOptionsTransform.position = new Vector3(1.10f, -8.05f, 0.0f);
            buttonSocialCometTransform.position = new Vector3(-0.60f, -8.07f, 0.0f);
            buttonSocialGamingTransform.position = new Vector3(0.15f, -8.05f, 0.0f);
            buttonQuitTransform.position = new Vector3(1.10f, -6.05f, 0.0f);

            // MAIN MENU BACK
            buttonBack1Transform.position = new Vector3(0.0f, -14.05f, 0.0f);

            // LEVEL MENU BACK
            buttonBack2Transform.position = new Vector3(0.0f, -20.05f, 0.0f);

            // OPTIONS MENU BACK
            buttonBack3Transform.position = new Vector3(6.0f, -8.05f, 0.0f);

            // PLACE WORLD NAV UI
            buttonWorldSnapTransform.position = new Vector3(0.0f, -11.50f, 0.0f);
            // Arrows narrow to ±1.35 around the snap button.
            buttonArrowRXTransform.position = new Vector3(1.35f, -11.50f, 0.0f);
            buttonArrowLXTransform.position = new Vector3(-1.35f, -11.50f, 0.0f);

            // The grid is unchanged, so changing it means editing all six copies.
            buttonStage01Transform.position = new Vector3(-0.75f, -16.25f, 0.0f);
            buttonStage02Transform.position = new Vector3(-0.75f, -17.25f, 0.0f);
            buttonStage03Transform.position = new Vector3(-0.75f, -18.25f, 0.0f);
            buttonStage04Transform.position = new Vector3(-0.75f, -19.25f, 0.0f);
            buttonStage05Transform.position = new Vector3(0.75f, -16.25f, 0.0f);
            buttonStage06Transform.position = new Vector3(0.75f, -17.25f, 0.0f);
            buttonStage07Transform.position = new Vector3(0.75f, -18.25f, 0.0f);
            buttonStage08Transform.position = new Vector3(0.75f, -19.25f, 0.0f);

            // UI TEXT
            textWorldName.transform.position = new Vector3(0.0f, -9.9f, 0.0f);
            textWorldNumber.transform.position = new Vector3(0.0f, -9.5f, 0.0f);
            textWorldStarsCollected.transform.position = new Vector3(0.3f, -13.20f, 0.0f);
            textStages.transform.position = new Vector3(0.0f, -15.5f, 0.0f);

            // Labels again copy the grid positions just written.
            textStageNumber01.transform.position = buttonStage01Transform.position;
            textStageNumber02.transform.position = buttonStage02Transform.position;
            textStageNumber03.transform.position = buttonStage03Transform.position;
            textStageNumber04.transform.position = buttonStage04Transform.position;
            textStageNumber05.transform.position = buttonStage05Transform.position;
            textStageNumber06.transform.position = buttonStage06Transform.position;
            textStageNumber07.transform.position = buttonStage07Transform.position;
            textStageNumber08.transform.position = buttonStage08Transform.position;

            // IN GAME
            eFrameInGameTransform.localScale = new Vector3(12.2f, 12.2f, 1.0f);

            // Resume drops to -19.85 and pause goes to (1.621, -15.116), higher than in 3:2 and
            // 4:3.
            buttonResume2Transform.position = new Vector3(0.0f, -19.85f, 0.0f);
            buttonPauseTransform.position = new Vector3(1.621f, -15.116f, 0.0f);

            // Pause is at 0.68, with game over and stage clear 0.005 lower at 0.675.
            textPause.transform.position = new Vector3(0.5f, 0.68f, 0.0f);
            textGameOver.transform.position = new Vector3(0.5f, 0.675f, 0.0f);
            textStageClear.transform.position = new Vector3(0.5f, 0.675f, 0.0f);
        }
        else if (deviceScreenAR == SCREEN_AR_5_3_B)
        {
            // WORLD MAP
            eWorldStarsCollectedRenderer.transform.position = new Vector3(-0.50f, -13.13f, 0.0f);
            // The 5:3 B block repeats the 5:3 values for the world map, menus, grid, labels, frame
            // and resume; it differs only in arrow spacing, pause button and overlay text heights.
            eWorldPadlockRenderer.transform.position = new Vector3(0.0f, -11.50f, 0.0f);
            bgMain01Renderer.transform.position = new Vector3(0.0f, 0.05f - 0.02f, 0.15f);
            bgMain01Renderer.transform.localScale = new Vector3(24.0f, 24.0f, 1.0f);
            bgMain02Renderer.transform.position = new Vector3(0.0f, -6.00f, 0.15f);
            bgMain02Renderer.transform.localScale = new Vector3(24.0f, 24.0f, 1.0f);

            // MAIN MENU
            buttonStartTransform.position = new Vector3(1.10f, -6.75f, 0.0f);
            // Same menu layout as 5:3, with the right-hand column at x 1.10.
            buttonPurchaseTransform.position = new Vector3(-0.15f, -7.15f, 0.0f);
            buttonMoreGamesTransform.position = new Vector3(1.10f, -7.35f, 0.0f);
            buttonOptionsTransform.position = new Vector3(1.10f, -8.05f, 0.0f);
            buttonSocialCometTransform.position = new Vector3(-0.60f, -8.07f, 0.0f);
            buttonSocialGamingTransform.position = new Vector3(0.15f, -8.05f, 0.0f);
            buttonQuitTransform.position = new Vector3(1.10f, -6.05f, 0.0f);

            // MAIN MENU BACK
            buttonBack1Transform.position = new Vector3(0.0f, -14.05f, 0.0f);

            // LEVEL MENU BACK
            buttonBack2Transform.position = new Vector3(0.0f, -20.05f, 0.0f);

            // OPTIONS MENU BACK
            buttonBack3Transform.position = new Vector3(6.0f, -8.05f, 0.0f);

            // PLACE WORLD NAV UI
            buttonWorldSnapTransform.position = new Vector3(0.0f, -11.50f, 0.0f);
            // Arrows sit at ±1.32, 0.03 closer in than in the 5:3 block.
            buttonArrowRXTransform.position = new Vector3(1.32f, -11.50f, 0.0f);
            buttonArrowLXTransform.position = new Vector3(-1.32f, -11.50f, 0.0f);

            buttonStage01Transform.position = new Vector3(-0.75f, -16.25f, 0.0f);
            buttonStage02Transform.position = new Vector3(-0.75f, -17.25f, 0.0f);
            buttonStage03Transform.position = new Vector3(-0.75f, -18.25f, 0.0f);
            buttonStage04Transform.position = new Vector3(-0.75f, -19.25f, 0.0f);
            buttonStage05Transform.position = new Vector3(0.75f, -16.25f, 0.0f);
            buttonStage06Transform.position = new Vector3(0.75f, -17.25f, 0.0f);
            buttonStage07Transform.position = new Vector3(0.75f, -18.25f, 0.0f);
            buttonStage08Transform.position = new Vector3(0.75f, -19.25f, 0.0f);

            // UI TEXT
            textWorldName.transform.position = new Vector3(0.0f, -9.9f, 0.0f);
            textWorldNumber.transform.position = new Vector3(0.0f, -9.5f, 0.0f);
            textWorldStarsCollected.transform.position = new Vector3(0.3f, -13.20f, 0.0f);
            textStages.transform.position = new Vector3(0.0f, -15.5f, 0.0f);

            // Labels follow the grid here too.
            textStageNumber01.transform.position = buttonStage01Transform.position;
            textStageNumber02.transform.position = buttonStage02Transform.position;
            textStageNumber03.transform.position = buttonStage03Transform.position;
            textStageNumber04.transform.position = buttonStage04Transform.position;
            textStageNumber05.transform.position = buttonStage05Transform.position;
            textStageNumber06.transform.position = buttonStage06Transform.position;
            textStageNumber07.transform.position = buttonStage07Transform.position;
            textStageNumber08.transform.position = buttonStage08Transform.position;

            // IN GAME
            eFrameInGameTransform.localScale = new Vector3(12.2f, 12.2f, 1.0f);

            buttonResume2Transform.position = new Vector3(0.0f, -19.85f, 0.0f);
            // Pause is 0.031 further left than in 5:3 (1.59 against 1.621), at almost the same
            // height.
            buttonPauseTransform.position = new Vector3(1.59f, -15.117f, 0.0f);

            // The three texts differ slightly here: 0.685, 0.677 and 0.6775.
            textPause.transform.position = new Vector3(0.5f, 0.685f, 0.0f);
            textGameOver.transform.position = new Vector3(0.5f, 0.677f, 0.0f);
            textStageClear.transform.position = new Vector3(0.5f, 0.6775f, 0.0f);
        }
        else if (deviceScreenAR == SCREEN_AR_16_9)
        {
            // WORLD MAP
            eWorldStarsCollectedRenderer.transform.position = new Vector3(-0.50f, -13.13f, 0.0f);
            // 16:9 repeats the shared world map and menu values, changing arrows, resume, pause
            // and overlay texts.
            eWorldPadlockRenderer.transform.position = new Vector3(0.0f, -11.50f, 0.0f);
            bgMain01Renderer.transform.position = new Vector3(0.0f, 0.05f - 0.02f, 0.15f);
            bgMain01Renderer.transform.localScale = new Vector3(24.0f, 24.0f, 1.0f);
            bgMain02Renderer.transform.position = new Vector3(0.0f, -6.00f, 0.15f);
            bgMain02Renderer.transform.localScale = new Vector3(24.0f, 24.0f, 1.0f);

            // MAIN MENU
            buttonStartTransform.position = new Vector3(1.10f, -6.75f, 0.0f);
            // Menu column at x 1.10 as in the 5:3 blocks.
            buttonPurchaseTransform.position = new Vector3(-0.15f, -7.15f, 0.0f);
            buttonMoreGamesTransform.position = new Vector3(1.10f, -7.35f, 0.0f);
            buttonOptionsTransform.position = new Vector3(1.10f, -8.05f, 0.0f);
            buttonSocialCometTransform.position = new Vector3(-0.60f, -8.07f, 0.0f);
            buttonSocialGamingTransform.position = new Vector3(0.15f, -8.05f, 0.0f);
            buttonQuitTransform.position = new Vector3(1.10f, -6.05f, 0.0f);

            // MAIN MENU BACK
            buttonBack1Transform.position = new Vector3(0.0f, -14.05f, 0.0f);

            // LEVEL MENU BACK
            buttonBack2Transform.position = new Vector3(0.0f, -20.05f, 0.0f);

            // OPTIONS MENU BACK
            buttonBack3Transform.position = new Vector3(6.0f, -8.05f, 0.0f);

            // PLACE WORLD NAV UI
            buttonWorldSnapTransform.position = new Vector3(0.0f, -11.50f, 0.0f);
            // At ±1.25, these are the closest-set arrows of the six blocks.
            buttonArrowRXTransform.position = new Vector3(1.25f, -11.50f, 0.0f);
            buttonArrowLXTransform.position = new Vector3(-1.25f, -11.50f, 0.0f);

            buttonStage01Transform.position = new Vector3(-0.75f, -16.25f, 0.0f);
            buttonStage02Transform.position = new Vector3(-0.75f, -17.25f, 0.0f);
            buttonStage03Transform.position = new Vector3(-0.75f, -18.25f, 0.0f);
            buttonStage04Transform.position = new Vector3(-0.75f, -19.25f, 0.0f);
            buttonStage05Transform.position = new Vector3(0.75f, -16.25f, 0.0f);
            buttonStage06Transform.position = new Vector3(0.75f, -17.25f, 0.0f);
            buttonStage07Transform.position = new Vector3(0.75f, -18.25f, 0.0f);
            buttonStage08Transform.position = new Vector3(0.75f, -19.25f, 0.0f);

            // UI TEXT
            textWorldName.transform.position = new Vector3(0.0f, -9.9f, 0.0f);
            textWorldNumber.transform.position = new Vector3(0.0f, -9.5f, 0.0f);
            textWorldStarsCollected.transform.position = new Vector3(0.3f, -13.20f, 0.0f);
            textStages.transform.position = new Vector3(0.0f, -15.5f, 0.0f);

            // Labels track the grid positions written above.
            textStageNumber01.transform.position = buttonStage01Transform.position;
            textStageNumber02.transform.position = buttonStage02Transform.position;
            textStageNumber03.transform.position = buttonStage03Transform.position;
            textStageNumber04.transform.position = buttonStage04Transform.position;
            textStageNumber05.transform.position = buttonStage05Transform.position;
            textStageNumber06.transform.position = buttonStage06Transform.position;
            textStageNumber07.transform.position = buttonStage07Transform.position;
            textStageNumber08.transform.position = buttonStage08Transform.position;

            // IN GAME
            eFrameInGameTransform.localScale = new Vector3(12.2f, 12.2f, 1.0f);

            // Resume at -19.90 is the lowest of the six blocks; pause sits at (1.55, -15.05), the
            // highest pause y of any block.
            buttonResume2Transform.position = new Vector3(0.0f, -19.90f, 0.0f);
            buttonPauseTransform.position = new Vector3(1.55f, -15.05f, 0.0f);

            // Game over and stage clear share 0.677, with pause 0.003 above at 0.68.
            textPause.transform.position = new Vector3(0.5f, 0.68f, 0.0f);
            textGameOver.transform.position = new Vector3(0.5f, 0.677f, 0.0f);
            textStageClear.transform.position = new Vector3(0.5f, 0.677f, 0.0f);
        }
        else if (deviceScreenAR == SCREEN_AR_16_10)
        {
            // WORLD MAP
            eWorldStarsCollectedRenderer.transform.position = new Vector3(-0.50f, -13.13f, 0.0f);
            // 16:10 again uses the shared world map values; its differences are in arrows, resume,
            // pause and overlay texts.
            eWorldPadlockRenderer.transform.position = new Vector3(0.0f, -11.50f, 0.0f);
            bgMain01Renderer.transform.position = new Vector3(0.0f, 0.05f - 0.02f, 0.15f);
            bgMain01Renderer.transform.localScale = new Vector3(24.0f, 24.0f, 1.0f);
            bgMain02Renderer.transform.position = new Vector3(0.0f, -6.00f, 0.15f);
            bgMain02Renderer.transform.localScale = new Vector3(24.0f, 24.0f, 1.0f);

            // MAIN MENU
            buttonStartTransform.position = new Vector3(1.10f, -6.75f, 0.0f);
            // Menu column stays at x 1.10.
            buttonPurchaseTransform.position = new Vector3(-0.15f, -7.15f, 0.0f);
            buttonMoreGamesTransform.position = new Vector3(1.10f, -7.35f, 0.0f);
            buttonOptionsTransform.position = new Vector3(1.10f, -8.05f, 0.0f);
            buttonSocialCometTransform.position = new Vector3(-0.60f, -8.07f, 0.0f);
            buttonSocialGamingTransform.position = new Vector3(0.15f, -8.05f, 0.0f);
            buttonQuitTransform.position = new Vector3(1.10f, -6.05f, 0.0f);

            // MAIN MENU BACK
            buttonBack1Transform.position = new Vector3(0.0f, -14.05f, 0.0f);

            // LEVEL MENU BACK
            buttonBack2Transform.position = new Vector3(0.0f, -20.05f, 0.0f);

            // OPTIONS MENU BACK
            buttonBack3Transform.position = new Vector3(6.0f, -8.05f, 0.0f);

            // PLACE WORLD NAV UI
            buttonWorldSnapTransform.position = new Vector3(0.0f, -11.50f, 0.0f);
            // Arrows at ±1.375, between the 5:3 (±1.35) and 3:2 (±1.4) spacings.
            buttonArrowRXTransform.position = new Vector3(1.375f, -11.50f, 0.0f);
            buttonArrowLXTransform.position = new Vector3(-1.375f, -11.50f, 0.0f);

            buttonStage01Transform.position = new Vector3(-0.75f, -16.25f, 0.0f);
            buttonStage02Transform.position = new Vector3(-0.75f, -17.25f, 0.0f);
            buttonStage03Transform.position = new Vector3(-0.75f, -18.25f, 0.0f);
            buttonStage04Transform.position = new Vector3(-0.75f, -19.25f, 0.0f);
            buttonStage05Transform.position = new Vector3(0.75f, -16.25f, 0.0f);
            buttonStage06Transform.position = new Vector3(0.75f, -17.25f, 0.0f);
            buttonStage07Transform.position = new Vector3(0.75f, -18.25f, 0.0f);
            buttonStage08Transform.position = new Vector3(0.75f, -19.25f, 0.0f);

            // UI TEXT
            textWorldName.transform.position = new Vector3(0.0f, -9.9f, 0.0f);
            textWorldNumber.transform.position = new Vector3(0.0f, -9.5f, 0.0f);
            textWorldStarsCollected.transform.position = new Vector3(0.3f, -13.20f, 0.0f);
            textStages.transform.position = new Vector3(0.0f, -15.5f, 0.0f);

            // The stage labels follow their buttons in this last block as well.
            textStageNumber01.transform.position = buttonStage01Transform.position;
            textStageNumber02.transform.position = buttonStage02Transform.position;
            textStageNumber03.transform.position = buttonStage03Transform.position;
            textStageNumber04.transform.position = buttonStage04Transform.position;
            textStageNumber05.transform.position = buttonStage05Transform.position;
            textStageNumber06.transform.position = buttonStage06Transform.position;
            textStageNumber07.transform.position = buttonStage07Transform.position;
            textStageNumber08.transform.position = buttonStage08Transform.position;

            // IN GAME
            eFrameInGameTransform.localScale = new Vector3(12.2f, 12.2f, 1.0f);

            // Resume at -19.70 and pause at (1.557, -15.363) lie between the 3:2 and 5:3 values.
            buttonResume2Transform.position = new Vector3(0.0f, -19.70f, 0.0f);
            buttonPauseTransform.position = new Vector3(1.557f, -15.363f, 0.0f);

            // Here all three texts share y 0.69.
            textPause.transform.position = new Vector3(0.5f, 0.69f, 0.0f);
            textGameOver.transform.position = new Vector3(0.5f, 0.69f, 0.0f);
            textStageClear.transform.position = new Vector3(0.5f, 0.69f, 0.0f);
        }

        // DEFAULT SCALE VARIABLES
        defaultSCButtonScale = buttonSocialCometTransform.localScale;
        // These two reads run after the ratio chain even when no block matched. This method never
        // writes either button's localScale, so the stored defaults are whatever scales the
        // transforms hold at call time; if that scale has been changed elsewhere before the call,
        // that changed value is what gets stored.
        defaultPurchaseButtonScale = buttonPurchaseTransform.localScale;
    }
}
