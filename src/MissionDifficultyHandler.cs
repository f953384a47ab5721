/*
 * Picks a difficulty for the next mission from the player's experience. Experience selects a band,
 * each band draws a roll from 0 to 100, and the roll is matched against cumulative chance rates
 * from the MissionSettings asset, so higher bands can also land on easier levels. The roll comes
 * from random(), which reseeds Unity's global Random generator first.
 */
using UnityEngine;
public class MissionDifficultyHandler 
{
    private int m_randomSeed;
    /// <summary>
    /// Stays COUNT unless assigned elsewhere; only randomSeed reads it, as a divisor.
    /// </summary>
    private Constants.MissionDifficultyIds m_previousDiff = Constants.MissionDifficultyIds.COUNT;

    public MissionDifficultyHandler()
    {
        m_randomSeed = 0;
    }

    public Constants.MissionDifficultyIds getMissionDifficulty()
    {
        // Bands: below 20 easy, 20 to 49 normal, 50 to 84 challenging, 85 to 119 hard, 120 and up
        // extreme; negative experience falls into the easy band.
        int exp = SaveHandler.instance.saveData.playerExp;
        Constants.MissionDifficultyIds ret = Constants.MissionDifficultyIds.EASY;

        if(exp < 20)
        {
            ret = easyLevelExp();
        }
        else if(exp >= 20 && exp < 50)
        {
            ret = normalLevelExp();
        }
        else if(exp >= 50 && exp < 85)
        {
            ret = challengeLevelExp();
        }
        else if(exp >= 85 && exp < 120)
        {
            ret = hardLevelExp();
        }
        else if(exp >= 120)
        {
            ret = extremeLevelExp();
        }

        return ret;
    }

    private Constants.MissionDifficultyIds easyLevelExp()
    {
        return Constants.MissionDifficultyIds.EASY;
    }

    private Constants.MissionDifficultyIds normalLevelExp()
    {
        // Rates are added into running limits, e.g. easy 40 and normal 60 give limits 40 and 100,
        // so a roll of 55 picks NORMAL.
        IChanceRate chance = SingletonAsset<MissionSettings>.instance.getChance(Constants.MissionDifficultyIds.NORMAL);
        // A roll above the last limit returns NONE here, while the other bands fall back to EASY.
        Constants.MissionDifficultyIds ret = Constants.MissionDifficultyIds.NONE;
        
        float easy = chance.easyChanceRate;
        float normal = chance.normalChanceRate + easy;
        float roll = random();
        
        if( roll <= easy )
        {
            ret = Constants.MissionDifficultyIds.EASY;            
        }
        else if( roll > easy && roll <= normal )
        {
            ret = Constants.MissionDifficultyIds.NORMAL;            
        }

        return ret;
    }

    private Constants.MissionDifficultyIds challengeLevelExp()
    {
        IChanceRate chance = SingletonAsset<MissionSettings>.instance.getChance(Constants.MissionDifficultyIds.CHALLENGING);
        Constants.MissionDifficultyIds ret = Constants.MissionDifficultyIds.EASY;

        float easy = chance.easyChanceRate;
        float normal = chance.normalChanceRate + easy;
        // With rates 30, 30 and 40 the limits are 30, 60 and 100, so a roll of 60 is NORMAL and
        // 60.5 is CHALLENGING, as each limit is inclusive.
        float challenge = chance.challengeChanceRate + normal;
        
        float roll = random();

        if( roll <= easy )
        {
            ret = Constants.MissionDifficultyIds.EASY;            
        }
        else if( roll > easy && roll <= normal )
        {
            ret = Constants.MissionDifficultyIds.NORMAL;            
        }
        else if( roll > normal && roll <= challenge )
        {
            ret = Constants.MissionDifficultyIds.CHALLENGING;            
        }

        return ret;
    }

    private Constants.MissionDifficultyIds hardLevelExp()
    {
        IChanceRate chance = SingletonAsset<MissionSettings>.instance.getChance(Constants.MissionDifficultyIds.HARD);
        Constants.MissionDifficultyIds ret = Constants.MissionDifficultyIds.EASY;

        float easy = chance.easyChanceRate;
        float normal = chance.normalChanceRate + easy;
        float challenge = chance.challengeChanceRate + normal;
        // If the four rates sum to less than 100, rolls above the total keep the EASY default.
        float hard = chance.hardChanceRate + challenge;
        float roll = random();
        
        if( roll <= easy )
        {
            ret = Constants.MissionDifficultyIds.EASY;            
        }
        else if( roll > easy && roll <= normal )
        {
            ret = Constants.MissionDifficultyIds.NORMAL;            
        }
        else if( roll > normal && roll <= challenge )
        {
            ret = Constants.MissionDifficultyIds.CHALLENGING;            
        }
        else if( roll > challenge && roll <= hard )
        {
            ret = Constants.MissionDifficultyIds.HARD;            
        }

        return ret;
    }

    private Constants.MissionDifficultyIds extremeLevelExp()
    {
        IChanceRate chance = SingletonAsset<MissionSettings>.instance.getChance(Constants.MissionDifficultyIds.EXTREME);
        Constants.MissionDifficultyIds ret = Constants.MissionDifficultyIds.EASY;

        float easy = chance.easyChanceRate;
        float normal = chance.normalChanceRate + easy;
        float challenge = chance.challengeChanceRate + normal;
        float hard = chance.hardChanceRate + challenge;
        // Five running limits; when the rates sum to 100 every roll from 0 to 100 maps to one of
        // the five levels.
        float extreme = chance.extremeChanceRate + hard;
        float roll = random();

        if( roll <= easy )
        {
            ret = Constants.MissionDifficultyIds.EASY;            
        }
        else if( roll > easy && roll <= normal )
        {
            ret = Constants.MissionDifficultyIds.NORMAL;            
        }
        else if( roll > normal && roll <= challenge )
        {
            ret = Constants.MissionDifficultyIds.CHALLENGING;            
        }
        else if( roll > challenge && roll <= hard )
        {
            ret = Constants.MissionDifficultyIds.HARD;            
        }
        else if( roll > hard && roll <= extreme )
        {
            ret = Constants.MissionDifficultyIds.EXTREME;            
        }

        return ret;
    }

    private float random()
    {
        // Reseeding shifts Unity's global generator, which other code that uses UnityEngine.Random
        // shares.
        randomSeed();
		// The float overload of Random.Range can return both 0 and 100.
		float rndRate = Random.Range(0, 100f);

        return rndRate;
    }

    public void randomSeed()
    {
        int prevDiff = (int)m_previousDiff;
        int randSeed = Random.Range(int.MinValue, int.MaxValue);
        // A value of zero is bumped to 1 so the division below never divides by zero.
        int dif = (prevDiff == 0) ? ++prevDiff : prevDiff;
        int adder = randSeed / dif;

		// Scaling by time since startup makes the offset differ between calls made at different
		// moments.
		m_randomSeed = (int)(adder * Time.unscaledTime);
		Random.seed = Random.seed - m_randomSeed;
    }

}
