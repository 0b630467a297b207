/// <summary>
/// Called once the loading panel has been shown for a moment; see GameManager.LoadingPanel.
/// </summary>
public delegate void OnShowLoadingPanelCallBack();
