-- The game's Lua entry. Global holds the functions that the C# side calls.
Global = {}

-- The fish of each fishing ground.
local fishOfGround = {
    [0] = { "Carp", "Catfish", "Bass" },
    [1] = { "Salmon", "Trout" },
    [2] = { "Tuna", "Marlin", "Swordfish" },
}

function Global.GetFishListInfoForDropDownHelper(groundType)
    return table.concat(fishOfGround[groundType] or {}, "|")
end

-- The reward check's answer: 1 when a reward was granted, 0 or less when there was none.
function Global.RewardCatchResult(result)
    Global.rewardCatchResult = result
end

-- The player dismissed the version-low prompt and plays on.
function Global.VersionLowContinue()
    Global.versionLowContinued = true
end

-- A message from a game server, in the order it arrived.
Global.socketMessages = {}
function Global.OnSocketMessage(servername, type, number, code, luadata)
    table.insert(Global.socketMessages, { servername, type, number, code, luadata })
end

-- A purchase's outcome: bought, failed or restored.
Global.purchaseResults = {}
function Global.OnPurchaseResult(id, success, message)
    table.insert(Global.purchaseResults, { id, success, message })
end
