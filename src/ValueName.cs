public enum ValueName {
    rSpeed,
    rMagnet,
    rLength, 
    rCollision,
    isVirtual,
    /// <summary>
    /// Listed for indexing only; vision is applied on its own path.
    /// </summary>
    rVision, // 没有参与计算，通过 ChangeWormVision() 在 Worm 中调用
    isSilenceSkill,
    isSilenceRush,
    isOutOfControl, 
}
