/*
 * Serializable settings record whose five values are all kept as plain strings.
 */
using System;

[Serializable]
public class AdConf
{
    public string bannerAd { get; set; }
    public string screenAd{get;set;}
    public string arenaActiveLevel{get;set;}
    public string arenaTime{get;set;}
    public string aiRevive { get; set; }
}
