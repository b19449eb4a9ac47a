/// <summary>
/// One stage of a piecewise-linear mapping between rating and a pro value. It converts either way
/// by linear interpolation within the stage's bounds. With ratings 1000–1500 and pro 0.2–0.4,
/// raing2pro(1250) gives p 0.5 and returns 0.3, and pro2rating(0.3) returns 1250. Input outside the
/// bounds is extrapolated, and equal bounds give a zero range, so the result is NaN or infinity.
/// </summary>
public class RankStageData {
    public int stage;
    public float minPro;
    public float maxPro;
    public float minRating;
    public float maxRating;

	public RankStageData (int stage, float minPro, float maxPro, float minRating, float maxRating)
	{
        this.stage = stage;
        this.minPro = minPro;
        this.maxPro = maxPro;
        this.minRating = minRating;
        this.maxRating = maxRating;
	}

    public float rangeRating{
        get{
            return this.maxRating - this.minRating;
        }
    }

    public float rangePro{
        get{
            return this.maxPro - this.minPro;
        }
    }

    public float raing2pro(float rating){
        float p = (rating - this.minRating) / this.rangeRating;
        float pro = this.minPro + p * this.rangePro;
        return pro;
    }

    public float pro2rating(float pro){
        float p = (pro - this.minPro) / this.rangePro;
        float rating = this.minRating + p * this.rangeRating;
        return rating;
    }
}
