/*
 * Wires debug-panel UI callbacks: a button toggles the debug list, sliders set the global time
 * scale and a rat speed value, and a popup picks a rat type.
 */
using UnityEngine;

public class DebugTool : MonoBehaviour {

    public GameObject DebugToolsList;

    public UIPopupList ratTypeList;
    public UISlider spawnIntervalSlider;
    public UISlider timeScaleSlider;
    public UISlider speedChangeSlider;

    private RatType _ratType;
    private bool _debugToolsShow = true;
    private float _speedValue = 1;

    void Awake()
    {
    }

    void OnDebugToolsButtonClick()
    {
        // The flag starts true, so the first click shows the list; flipping it after each call
        // makes later clicks alternate between hide and show.
        if(_debugToolsShow)
        {
            ShowDebugTools();
        }
        else
        {
            HideDebugTools();
        }
        _debugToolsShow = !_debugToolsShow;
    }

   
    public void SpawnIntervalValueChange()
    {
        
    }

    public void TimeScaleSliderChange()
    {
        Time.timeScale = timeScaleSlider.value;
    }

    /// <summary>
    /// Maps the slider's 0–1 value linearly onto 0–2; for example, 0.5 gives 1.
    /// </summary>
    public void RatSpeedValueChanged()
    {
        //0 to 2
        _speedValue = Mathf.Lerp(0, 2f, speedChangeSlider.value);
    }

    public  void RatTypeSelected(string selectedItem)
    {
        if(selectedItem == RatType.RegularRat.ToString())
        {
            _ratType = RatType.RegularRat;
        }
        else if(selectedItem == RatType.PackRat.ToString())
        {
            _ratType = RatType.PackRat;
        }
    }
  
   
    void HideDebugTools()
    {
        DebugToolsList.SetActive(false);
    }

    void ShowDebugTools()
    {
        DebugToolsList.SetActive(true);
    }
}
