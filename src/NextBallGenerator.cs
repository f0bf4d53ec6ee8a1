/*
 * Precomputes 200 ball colours in the range 0 to 2, weighted so that colours left unpicked longer
 * become likelier, and hands them out in a repeating cycle.
 */
using UnityEngine;
using System.Collections.Generic;

public class NextBallGenerator
{
    private int nextBallIndex = 0;
    private List<int> nextBalls = new List<int>();

    public NextBallGenerator()
    {
        int popMin = 3;
        int stackLimit = popMin;
        int repeatLimit = 200;
        int[] unusedColourBuffer = new int[popMin];

        for (int i = 0; i < repeatLimit; ++i)
        {
            int[] desiredFreq = new int[popMin];
            int stackLevel = 0;
            for (int j = 0; j < popMin; ++j)
            {
                // Weights are cumulative, with each colour getting 3 plus its buffer count.
                // Example: buffers 1, 0, 1 give thresholds 4, 7, 11, and a Random.Range(0, 11)
                // result below 4 picks colour 0.
                desiredFreq[j] = stackLevel + stackLimit + unusedColourBuffer[j];
                stackLevel = desiredFreq[j];
            }

            int selectedColour = -1;
            int selection = Random.Range(0, stackLevel);
            for (int j = 0; j < popMin; ++j)
            {
                if (selection < desiredFreq[j])
                {
                    selectedColour = j;
                    break;
                }
            }

            nextBalls.Add(selectedColour);

            // The picked colour's buffer resets and both other colours grow by one.
            unusedColourBuffer[selectedColour] = 0;
            unusedColourBuffer[(selectedColour + 1) % popMin]++;
            unusedColourBuffer[(selectedColour + 2) % popMin]++;
        }

        string result = string.Empty;
        foreach (int num in nextBalls)
        {
            result += num.ToString();
        }
    }

    public int NextBall
    {
        get
        {
            // Wraps back to the first colour after 200 reads.
            return nextBalls[nextBallIndex++ % nextBalls.Count];
        }
    }
}
