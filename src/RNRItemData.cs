/*
 * Asset that gathers one reference per inventory item and spell type into named fields, so code
 * holding this asset can reach each item definition directly.
 */
using UnityEngine;

public class RNRItemData : ScriptableObject
{
    public INVBlackBlade BlackBlade;
    public INVFireball Fireball;
    public INVIceShot IceShot;
    public INVLightning Lightning;

    public INVBloodOfTheInnocent BloodOfTheInnocent;
    public INVEssenceOfFire EssenceOfFire;
    public INVEssenceOfIce EssenceOfIce;
    public INVEssenceOfLight EssenceOfLightning;
    public INVEssenceofShadow EssenceOfShadow;
    public INVFaerieWing FaerieWing;
    public INVHeartOfTheInnocent HeartOfTheInnocent;
    public INVPhoenixFeather PhoenixFeather;
    public INVRabbitFoot RabbitFoot;
    public INVSpinalCord SpinalCord;
    public INVWispDust WispDust;
    public INVBitOfChaos BitOfChaos;
    public INVPlacedEquipment Bomb;
    public INVDemonHorn DemonHorn;

    public INVJarOfEyeballs JarOfEyeballs;
    public INVPileOfGunk PileOfGunk;
    public INVRobotParts RobotParts;
    public INVRottenToe RottenToe;
    public INVTimeDilator TimeDilator;
    public INVVortexBomb VortexBomb;
    public INVChaosRitualSpell ChaosRitual;
    public INVInfernoSpell Inferno;
    public INVMeteorSpell Meteor;
    public INVBlackCurseSpell BlackCurse;
}
